/*
 * Builds the whole header of the kitchen summary ticket for platform orders. The base header is
 * not called, so every line at the top comes from this override: an optional pre-order banner, the
 * platform name with day number, the ticket title, a bold remark and the order time.
 */
using System;
using SkiaSharp;
using ZXing;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace FenroRix.Altetro.Common
{
    public class PlatformOrderPrintOrder : PrintOrder<PlatformOrderDto, PlatformOrderGood>
    {
        public PlatformOrderPrintOrder(PrinterDto printer, PrintContentDto<PlatformOrderDto> dto) : base(printer, dto)
        {
        }

        protected override void PrintHeader()
        {

            // The pre-order rule is the same as on the per-good ticket: delivery more than one
            // hour after now, and not a return print.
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

            SetLeft();

            SetFontSize(1);
            LongitudinalDouble();
            Add(Order.OrderSource.GetSourceName() + "订单    # " + Order.DayNo.ToString().PadLeft(4,'0'));
            ZoomCancel();
            SetFontSize(2);
            SetCenter();
            Add("厨房总单");

            SetLeft();
            SetBold();
            if (!Order.Info.Caution.IsEmpty())
            {
                Add("备注：" + Order.Info.Caution);
            }
            // SetUnBold runs whether or not a remark was printed, so bold never reaches the
            // order-time line.
            SetUnBold();
            SetFontSize(1);
            Add($"下单时间：{Order.CreatedTime:yyyy-MM-dd HH:mm:ss}");

            SetSplit("", "-");
            // Double height is left on at the end of the header, so it still applies to whatever
            // is printed next.
            LongitudinalDouble();
        }

       
    }
}
