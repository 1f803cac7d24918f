/*
 * Builds the kitchen summary ticket for dine-in orders. The header shows the table, the four-digit
 * day number and the title with its add or return suffix, then the operator and print time. On
 * return prints the footer adds the first good's refund reason before the base footer.
 */
using System;

namespace FenroRix.Altetro.Common
{
    public class StorePrintOrder : PrintOrder<StoreOrderDto, StoreOrderGoodDto>
    {
        public StorePrintOrder(PrinterDto printer, PrintContentDto<StoreOrderDto> dto) : base(printer, dto)
        {
        }

        protected override void PrintHeader()
        {
            SetLeft();
            SetFontSize(1);
            LongitudinalDouble();
            LeftRightLine("餐桌：" + PrintOption.DeskName, "单号：" + Order.DayNo.ToString().PadLeft(4, '0'), false);
            ZoomCancel();
            SetFontSize(2);
            SetCenter();
            // Add mode appends the add-dish suffix and Return mode appends the return suffix;
            // every other mode shows the bare title.
            Add("厨房总单" + (PrintOption.Mode switch
            {
                PrintMode.Add => "（加菜单）",
                PrintMode.Return => "（退菜单）",
                _ => ""
            }));
            SetLeft();
            SetFontSize(1);
            if (PrintOption.StaffName != null)
                Add("操作员：" + PrintOption.StaffName);

            Add($"打印时间：{DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss}");
            SetSplit("", "-");
            // Double height is left on after the header, so it still applies to what the base
            // prints next.
            LongitudinalDouble();
        }

        protected override void PrintFooter()
        {
            // Goods[0] throws when the list is empty, so return prints need at least one good.
            if(PrintOption.Mode == PrintMode.Return && !Order.Goods[0].Info.RefundReason.IsEmpty())
            {
                NextLine(1);
                Add("退菜原因：" + Order.Goods[0].Info.RefundReason);
                NextLine(1);
            }

            base.PrintFooter();
        }
    }
}
