/*
 * Extends PrintPart for store orders, replacing its header and footer with store-specific lines: a
 * large centered title, the table, a bold remark, the day's serial number, the optional staff name
 * and the print time at the top, plus an optional count and a repeated table name at the bottom.
 */
using System;

namespace FenroRix.Altetro.Common;

/// <summary>
/// 门店打印部分
/// </summary>
public class StorePrintPart : PrintPart<StoreOrderDto, StoreOrderGoodDto>
{
    public StorePrintPart(PrinterDto printer, PrintContentDto<StoreOrderDto> dto) : base(printer, dto)
    {
    }

    /// <summary>
    /// 打印消息头
    /// </summary>
    protected override void PrintHeader()
    {
        // The base header is printed first, so these lines follow it.
        base.PrintHeader();
        this.SetFontSize(2);
        this.SetCenter(); 
        this.Add(this.PrintOption.Title);
        this.SetLeft();
        this.Add($"餐桌：" + this.PrintOption.DeskName);
        this.SetBold();
        // Printed even when the remark is null, in which case only the label appears.
        this.Add($"备注：" + this.Order.Info?.Remark);
        this.SetUnBold();
        this.SetFontSize(1);
        this.Add($"今日流水：{this.Order.DayNo}");
        if (this.PrintOption.StaffName != null) {
            this.Add($"服务员：" + this.PrintOption.StaffName);
        }
        this.Add($"打印时间：{DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss}");
        this.SetSplit();
    }

    /// <summary>
    /// 打印消息尾
    /// </summary>
    protected override void PrintFooter()
    {
        // The number is printed only when it is above 1, centered after two blank lines. For
        // example, 2 prints "2".
        if (this.Number > 1) {
            this.NextLine();
            this.NextLine();

            this.SetCenter();
            this.Add(this.Number.ToString());
            this.SetLeft();
        }
        // Every mode except Return repeats the table name in large type at the bottom, then
        // restores size 1 before the base footer.
        if (this.PrintOption.Mode != PrintMode.Return) {
            this.NextLine();
            this.SetFontSize(2);
            this.Add($"餐桌：" + this.PrintOption.DeskName);
            this.SetFontSize(1);
        }
        base.PrintFooter();
    }
}
