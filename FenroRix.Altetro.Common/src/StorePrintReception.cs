/*
 * Extends PrintReception for a store order's checkout receipt. The header adds order time, cashier
 * and a highlighted remark, and the title adds the table name. The footer prints the service fee,
 * the base footer and the payments only when IsPrintAmount is set. It then always ends with the
 * print time and a centered thank-you line.
 */
using System;
using System.Linq;

namespace FenroRix.Altetro.Common;

/// <summary>
/// 门店打印结算
/// </summary>
public class StorePrintReception : PrintReception<StoreOrderDto, StoreOrderGoodDto>
{
    public StorePrintReception(PrinterDto printer, PrintContentDto<StoreOrderDto> dto) : base(printer, dto)
    {
    }

    protected override void PrintHeader()
    {
        base.PrintHeader();
        // CreatedTime must be set, because reading Value on a null throws here.
        this.Add($"下单时间：{this.Order.CreatedTime!.Value:yyyy-MM-dd HH:mm:ss}");
        this.Add($"收银员：{this.Order.StaffName}");
        //
        if (!string.IsNullOrWhiteSpace(this.Order.Info?.Remark)) {
            this.LongitudinalDouble();
            this.Add($"备注：{this.Order.Info.Remark}");
            this.ZoomCancel();
        }
    }

    protected override void PrintBody()
    {
        // SetFontSize with its default argument runs on both sides of the body, so the body does
        // not inherit the header's size or pass its own size to the footer.
        this.SetFontSize();
        base.PrintBody();
        this.SetFontSize();
    }

    protected override void PrintTitle()
    {
        // When Title is null, the description of the print mode is used instead.
        this.Add($"{this.PrintOption.Title ?? this.PrintOption.Mode.ToDescription()}");
        this.SetLeft();
        this.Add($"餐台：{this.Order.DeskName}");
        this.SetFontSize();
        this.Add($"门店小票");
    }

    protected override void PrintFooter()
    {
        // When IsPrintAmount is false, the base footer and payments are skipped as well, leaving
        // only the print time and the thank-you line.
        if (this.PrintOption.IsPrintAmount) {
            this.LongitudinalDouble();
            this.LeftRightLine($"服务费：", $"￥{this.Order.MealCost}");
            this.ZoomCancel();
            base.PrintFooter();
            this.LongitudinalDouble();
            this.PrintPayment();
            this.ZoomCancel();
            if (!string.IsNullOrWhiteSpace(Order.Info?.PaymentRemark)) {
                this.Add($"支付备注：{Order.Info.PaymentRemark}");
            }
        }
        this.Add($"打印时间：{DateTimeOffset.Now:yyyy-MM-dd HH:mm:ss}");
        this.SetCenter();
        this.Add($"谢谢您的惠顾");
    }

    /// <summary>
    /// With no payments nothing is printed. One payment shows only its name. With several, each
    /// shows name:cost, for example "Cash:10" on the labelled line and "Card:5" on a following line
    /// with a blank label.
    /// </summary>
    private void PrintPayment()
    {
        if (this.Order.Payments == null || this.Order.Payments.Count == 0) return;
        var payment = this.Order.Payments[0];
        if (this.Order.Payments.Count == 1) {
            this.LeftRightLine($"付款方式：", $"{payment.PaymentName}");
        } else {
            this.LeftRightLine($"付款方式：", $"{payment.PaymentName}:{payment.Cost}");
            this.Order.Payments.Skip(1).ToList().ForEach(payment => {
                this.LeftRightLine($"", $"{payment.PaymentName}:{payment.Cost}");
            });
        }
    }
}
