/*
 * Customises the header of the per-good ticket for platform orders. It adds an optional pre-order
 * banner with the expected delivery time, then the base header, the platform name with the padded
 * day number, an enlarged remark and the order time.
 */
using System;

namespace FenroRix.Altetro.Common
{
    public class PlatformOrderPrintGood : PrintGood<PlatformOrderDto, PlatformOrderGood>
    {
        public PlatformOrderPrintGood(PrinterDto printer, PrintContentDto<PlatformOrderDto> dto) : base(printer, dto)
        {
        }

        protected override void PrintHeader()
        {
            // A delivery time more than one hour after the moment of printing marks the order as a
            // booking. Return prints skip the banner.
            if (Order.Info.DeliveryTime is not null && Order.Info.DeliveryTime > DateTimeOffset.Now.AddHours(1) && PrintOption.Mode != PrintMode.Return)
            {
                SetCenter();
                SetFontSize(2);
                Add("预订单");
                SetFontSize(1);

                LongitudinalDouble();
                Add("预计送达时间: " + Order.Info.DeliveryTime.Value.ToString("HH:mm"));
                ZoomCancel();
            }
            

            base.PrintHeader();

            SetFontSize(2);
            SetCenter();
            // DayNo is left-padded to four digits, so 7 prints as 0007 and 12345 prints unchanged.
            Add(Order.OrderSource.GetSourceName() + "订单    # " + Order.DayNo.ToString().PadLeft(4,'0'));
            SetFontSize(1);
            NextLine(1);
            SetLeft();
            if (!Order.Info.Caution.IsEmpty())
            {
                LongitudinalDouble();
                Add("备注：" + Order.Info.Caution);
                ZoomCancel();
            }
            
            SetFontSize(1);
            Add($"下单时间：{Order.CreatedTime:yyyy-MM-dd HH:mm:ss}");

            SetSplit("", "-");
        }
    }
}
