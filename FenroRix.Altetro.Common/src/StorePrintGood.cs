/*
 * Adds table details to the per-good kitchen ticket for dine-in orders. The header prints the
 * title, table, bold remark, day number, operator and print time. On return prints the footer adds
 * the refund reason; on other prints it repeats the table in large type before the base footer.
 */
using System;

namespace FenroRix.Altetro.Common
{
    public class StorePrintGood : PrintGood<StoreOrderDto, StoreOrderGoodDto>
    {
        public StorePrintGood(PrinterDto printer, PrintContentDto<StoreOrderDto> dto) : base(printer, dto)
        {
        }

        protected override void PrintHeader()
        {
            base.PrintHeader();
            
            SetFontSize(2);
            SetCenter();
            Add(PrintOption.Title);
            SetLeft();
            Add("餐桌：" + PrintOption.DeskName);

            SetBold();
            // The null-conditional makes a missing Info count as an empty remark, so no remark
            // line prints.
            if (!(Order.Info?.Remark).IsEmpty())
            {
                Add("备注：" + Order.Info.Remark);
            }
            SetUnBold();

            SetFontSize(1);
            Add($"今日流水：{Order.DayNo}");
            // The operator line is skipped when StaffName is null.
            if(PrintOption.StaffName != null)
                Add("操作员：" + PrintOption.StaffName);

            Add($"打印时间：{DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss}");
            SetSplit("", "-");
        }

        protected override void PrintFooter()
        {
            // The refund reason is read only from the first good, so Goods must hold at least one
            // item on return prints.
            if(PrintOption.Mode == PrintMode.Return && !Order.Goods[0].Info.RefundReason.IsEmpty())
            {
                NextLine(1);
                Add("退菜原因：" + Order.Goods[0].Info.RefundReason);
                NextLine(1);
            }

            if (PrintOption.Mode != PrintMode.Return)
            {
                NextLine(1);
                SetFontSize(2);
                Add("餐桌：" + PrintOption.DeskName);
                SetFontSize(1);
            }            
          
            base.PrintFooter();
        }
    }
}
