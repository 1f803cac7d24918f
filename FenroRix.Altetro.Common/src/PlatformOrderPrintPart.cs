/*
 * Adapts the partial ticket for platform orders. Its header matches the per-good ticket: a
 * pre-order banner, the base header, the source and day number, an enlarged remark and the order
 * time. The footer adds a centred Number before the base footer when Number exceeds 1.
 */
using System;

namespace FenroRix.Altetro.Common
{
    public class PlatformOrderPrintPart : PrintPart<PlatformOrderDto, PlatformOrderGood>
    {
        public PlatformOrderPrintPart(PrinterDto printer, PrintContentDto<PlatformOrderDto> dto) : base(printer, dto)
        {
        }

        protected override void PrintHeader()
        {
            // The banner prints only when delivery is more than one hour after the time of
            // printing and the mode is not a return.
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

        protected override void PrintFooter()
        {
            // A Number of 1 or less adds nothing. For example, 3 prints "3" centred after two line
            // feeds, then alignment goes back to the left for the base footer.
            if (Number > 1)
            {
                NextLine(2);
                SetCenter();
                Add(Number.ToString());
                SetLeft();
            }

            base.PrintFooter();
        }
    }
}
