/*
 * Chooses the printout class from the content type and the printer settings. Store, outside and
 * platform orders are each checked by pattern matching on PrintContentDto. Front printers always
 * get that family's reception receipt. Other printers get the Good, Order or Part variant from
 * printer.Mode. Each concrete class is cast back to PrintBase<T, TGood> with "as", so a pairing
 * whose types do not match yields null instead of throwing.
 */
using System;
using System.Net.Sockets;

namespace FenroRix.Altetro.Common
{
    public static class PrintFactory
    {
        public static PrintBase<T, TGood> Create<T, TGood>(PrinterDto printer, PrintContentDto<T> content)
            where T : BaseOrderDto<TGood>
            where TGood : BaseOrderGoodDto
        {
            // Stays null when the content type is not one of the three handled ones, or when the
            // printer mode has no match.
            PrintBase<T, TGood> result = null;


            if (content is PrintContentDto<StoreOrderDto> contentDto)
            {
                // Front printers always get the front-desk receipt, whatever the mode.
                if (printer.Type == PrinterType.Front)
                {
                    return new StorePrintReception(printer, contentDto) as PrintBase<T, TGood>;
                }

                result = printer.Mode switch
                {
                    PrinterMode.Good => new StorePrintGood(printer, contentDto) as PrintBase<T, TGood>,
                    PrinterMode.Order => new StorePrintOrder(printer, contentDto) as PrintBase<T, TGood>,
                    PrinterMode.Part => new StorePrintPart(printer, contentDto) as PrintBase<T, TGood>,
                    _ => null
                };
            }

            if (content is PrintContentDto<OutOrderDto> dto)
            {
                // For outside and platform orders, each good's ActualCost is overwritten with its
                // Price on the shared content object before printing. The change is visible to
                // anything else that holds the same DTO.
                dto.Content.Goods.ForEach(good =>
                {
                    good.ActualCost = good.Price;
                });

                if (printer.Type == PrinterType.Front)
                {
                    return new OutOrderPrintReception(printer, dto) as PrintBase<T, TGood>;
                }

                result = printer.Mode switch
                {
                    PrinterMode.Good => new OutOrderPrintGood(printer, dto) as PrintBase<T, TGood>,
                    PrinterMode.Order => new OutOrderPrintOrder(printer, dto) as PrintBase<T, TGood>,
                    PrinterMode.Part => new OutOrderPrintPart(printer, dto) as PrintBase<T, TGood>,
                    _ => null
                };
            }

            if (content is PrintContentDto<PlatformOrderDto> orderDto)
            {
                orderDto.Content.Info.Goods.ForEach(good =>
                {
                    good.ActualCost = good.Price;
                });

                if (printer.Type == PrinterType.Front)
                {
                    return new PlatformOrderPrintReception(printer, orderDto) as PrintBase<T, TGood>;
                }

                result = printer.Mode switch
                {
                    PrinterMode.Good => new PlatformOrderPrintGood(printer, orderDto) as PrintBase<T, TGood>,
                    PrinterMode.Order => new PlatformOrderPrintOrder(printer, orderDto) as PrintBase<T, TGood>,
                    PrinterMode.Part => new PlatformOrderPrintPart(printer, orderDto) as PrintBase<T, TGood>,
                    _ => null
                };
            }

            // Callers must be ready for a null result.
            return result;
        }
    }
}
