/*
 * Three delivery-order printers: OutOrderPrintGood prints one ticket per filtered good,
 * OutOrderPrintOrder prints a single kitchen summary of all goods, and OutOrderPrintPart prints
 * one ticket per portion. Each header first prints a reservation banner with the appointment time
 * when AltetroEx.IsWithinPrintTime is false and the mode is not Return. It then prints the day
 * number padded to four digits (for example 7 becomes "0007"), the remark and the creation time.
 */
namespace FenroRix.Altetro.Common
{
    public class OutOrderPrintGood(PrinterDto printer, PrintContentDto<OutOrderDto> dto) : PrintGood<OutOrderDto, OutOrderGoodDto>(printer, dto)
    {
        protected override void PrintHeader()
        {
            if (!AltetroEx.IsWithinPrintTime(Order) && PrintOption.Mode != PrintMode.Return)
            {
                SetCenter();
                SetFontSize(2);
                Add("预订单");

                SetFontSize();
                LongitudinalDouble();
                (_, string appointmentTime) = AltetroEx.GetAppointmentTime(Order);
                Add("预约送达时间: " + appointmentTime);
                ZoomCancel();
            }
            // The banner and the return title never both appear: the banner needs a non-return
            // mode and the title needs return mode.
            base.PrintHeader();

            SetFontSize(2);
            SetLeft();
            Add("外卖订单    # " + Order.DayNo.ToString().PadLeft(4, '0'));
            NextLine(2);

            SetBold();
            if (!Order.Info.Remark.IsEmpty()) Add("备注：" + Order.Info.Remark);
            SetUnBold();

            SetFontSize(1);
            // Only this header prints the operator line, and only when StaffName is set.
            if (PrintOption.StaffName != null) Add("操作员：" + PrintOption.StaffName);
            Add($"下单时间：{Order.CreatedTime:yyyy-MM-dd HH:mm:ss}");
            SetSplit();
        }
    }

    public class OutOrderPrintOrder(PrinterDto printer, PrintContentDto<OutOrderDto> dto) : PrintOrder<OutOrderDto, OutOrderGoodDto>(printer, dto)
    {
        protected override void PrintHeader()
        {
            if (!AltetroEx.IsWithinPrintTime(Order) && PrintOption.Mode != PrintMode.Return)
            {
                SetCenter();
                SetFontSize(2);
                Add("预订单");
                LongitudinalDouble();
                (_, string appointmentTime) = AltetroEx.GetAppointmentTime(Order);
                Add("预约送达时间: " + appointmentTime);
                ZoomCancel();
            }
            
            // This header does not call base.PrintHeader, so these tickets never carry the return
            // title.
            SetLeft();
            SetFontSize(1);
            LongitudinalDouble();
            Add("外卖订单    #" + Order.DayNo.ToString().PadLeft(4, '0'));
            ZoomCancel();
            
            SetFontSize(2);
            SetCenter();
            Add("厨房总单");

            SetLeft();
            SetBold();
            if (!Order.Info.Remark.IsEmpty()) Add("备注：" + Order.Info.Remark);
            SetUnBold();
            
            SetFontSize(1);
            Add($"下单时间：{Order.CreatedTime:yyyy-MM-dd HH:mm:ss}");
            SetSplit();
            // Double mode is still on when the header ends, so the goods lines that
            // PrintOrder.Print prints next use it.
            LongitudinalDouble();
        }
    }

    public class OutOrderPrintPart(PrinterDto printer, PrintContentDto<OutOrderDto> dto) : PrintPart<OutOrderDto, OutOrderGoodDto>(printer, dto)
    {
        protected override void PrintHeader()
        {
            if (!AltetroEx.IsWithinPrintTime(Order) && PrintOption.Mode != PrintMode.Return)
            {
                SetCenter();
                SetFontSize(2);
                Add("预订单");
                LongitudinalDouble();
                (_, string appointmentTime) = AltetroEx.GetAppointmentTime(Order);
                Add("预约送达时间: " + appointmentTime);
                ZoomCancel();
            }
            base.PrintHeader();
            SetFontSize(2);
            Add("外卖订单    #" + Order.DayNo.ToString().PadLeft(4, '0'));
            
            SetBold();
            // Unlike the other two headers, this one prints the remark line even when the remark
            // is empty.
            Add("备注：" + Order.Info.Remark);
            SetUnBold();
            SetFontSize(1);
            Add($"下单时间：{Order.CreatedTime:yyyy-MM-dd HH:mm:ss}");
            SetSplit();
        }

        protected override void PrintFooter()
        {
            // The copy number set by PrintPart.Print is printed only from the second copy on. With
            // Quantity 3 the tickets show nothing, then 2, then 3.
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
