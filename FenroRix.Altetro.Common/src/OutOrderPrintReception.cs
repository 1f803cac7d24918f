/*
 * Lays out the front-desk receipt for an OutOrderDto by overriding the header, title, body and
 * footer hooks of PrintReception. Text and formatting go out through the inherited Add, Set*,
 * LeftRightLine and zoom helpers. Formatting is stateful: a size, alignment or double-height call
 * affects every later Add until it is changed, which is why each enlarged block is closed with
 * ZoomCancel. Amount lines print only when PrintOption.IsPrintAmount is set, while the print time
 * and thank-you line print in every case.
 */
using System;

namespace FenroRix.Altetro.Common
{
    public class OutOrderPrintReception : PrintReception<OutOrderDto, OutOrderGoodDto>
    {
        public OutOrderPrintReception(PrinterDto printer, PrintContentDto<OutOrderDto> dto) : base(printer, dto)
        {
        }

        protected override void PrintHeader()
        {
            // An order outside the window checked by AltetroEx.IsWithinPrintTime gets a large
            // centred pre-order banner, except on return prints.
            if (!AltetroEx.IsWithinPrintTime(Order) && PrintOption.Mode != PrintMode.Return)
            {
                SetCenter();
                SetFontSize(2);
                Add("预订单");
            }

            base.PrintHeader();

            // CreatedTime must be set: reading .Value throws InvalidOperationException when it is
            // null.
            Add($"下单时间: {Order.CreatedTime!.Value:yyyy-MM-dd HH:mm:ss}");

            Add("订单编号: " + Order.Code);

            if (!string.IsNullOrWhiteSpace(Order.Info.Remark))
            {
                LongitudinalDouble();
                Add("备注: " + Order.Info.Remark);
                ZoomCancel();
            }

            // Any failure while reading the appointment time is logged and swallowed, so the rest
            // of the receipt still prints.
            try
            {
                var (appointmentDate, appointmentTime) = AltetroEx.GetAppointmentTime(Order);
                // The line prints only when the appointment is more than one hour after creation.
                // For an order created at 12:00, an appointment at 12:30 prints nothing and one at
                // 13:30 prints the line.
                if (appointmentDate.HasValue && appointmentDate > Order.CreatedTime.Value.AddHours(1))
                {
                    LongitudinalDouble();
                    Add("预约送达时间: " + appointmentTime);
                    ZoomCancel();
                }
            }
            catch (Exception e)
            {
                LoggerHelper.Error(e, "打印预约时间错误");
            }
        }

        protected override void PrintBody()
        {
            // Size 1 is set before the base body so it starts from a known size, and again
            // afterwards so any size the base leaves behind does not carry into the footer.
            SetFontSize(1);
            base.PrintBody();
            SetFontSize(1);
        }

        protected override void PrintTitle()
        {
            // When PrintOption.Title is null, the description of the print mode is used as the
            // title.
            Add(PrintOption.Title ?? PrintOption.Mode.ToDescription());
            SetLeft();
            SetFontSize(1);
            Add("外卖小票");
        }

        protected override void PrintFooter()
        {

            if (PrintOption.IsPrintAmount)
            {
                base.PrintFooter();

                LongitudinalDouble();

                if (Order.Freight > 0)
                {
                    LeftRightLine("配送费", "￥" + Math.Round(Order.Freight, 2), false);
                }
                if (Order.PackagePrice > 0)
                {
                    LeftRightLine("打包费", "￥" + Math.Round(Order.PackagePrice, 2), false);
                }

                LeftRightLine("餐具数量", Order.Info.GetTablewareDesc(), false);

                if (!Order.InvoiceTax.IsEmpty())
                {
                    LeftRightLine("开票信息:", Order.InvoiceName, false);
                    LeftRightLine(" ", Order.InvoiceTax, false);
                }

                // DeliveryMode is stored as a string, so it is compared with the enum member's
                // name.
                if (Order.DeliveryMode == DeliveryMode.Self.ToString())
                {
                    Add("自提，" + Order.Info.Name + "，" + Order.Info.Phone);
                }

                if (Order.DeliveryMode == DeliveryMode.Third.ToString())
                {
                    Add(Order.Info.Address ?? "");
                    Add(Order.Info.Name + "，" + Order.Info.Phone);
                }

                ZoomCancel();
            }

            SetSplit("", "-");
            SetCenter();
            Add($"打印时间: {DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss}");
            Add("谢谢您的惠顾");
        }
    }
}
