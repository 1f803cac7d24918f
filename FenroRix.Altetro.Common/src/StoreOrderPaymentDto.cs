namespace FenroRix.Altetro.Common;

/// <summary>
/// 门店订单支付记录
/// </summary>
public class StoreOrderPaymentDto
{
    /// <summary>
    /// Id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 订单Id
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// 支付
    /// </summary>
    public double Cost { get; set; }

    /// <summary>
    /// 支付名称
    /// </summary>
    public string PaymentName { get; set; }

    /// <summary>
    /// 1=actual,2=preferential
    /// </summary>
    public int Index { get; set; }
}
