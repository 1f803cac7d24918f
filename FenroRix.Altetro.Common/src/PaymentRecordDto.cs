namespace FenroRix.Altetro.Common;

/// <summary>
/// Totals for one payment method: the number of payments and their summed amount.
/// </summary>
public class PaymentRecordDto
{
    /// <summary>
    /// 支付方式
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 笔数
    /// </summary>
    public int Count { get; set; }

    /// <summary>
    /// 金额
    /// </summary>
    public double Amount { get; set; }
}
