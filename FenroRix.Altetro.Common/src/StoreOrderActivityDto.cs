namespace FenroRix.Altetro.Common;

/// <summary>
/// 订单活动
/// </summary>
public class StoreOrderActivityDto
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
    /// 优惠金额
    /// </summary>
    public double Amount { get; set; }

    /// <summary>
    /// 过滤类型
    /// </summary>
    public OrderActivityType Type { get; set; }

    /// <summary>
    /// 营销活动Id
    /// </summary>
    public Guid ActivityId { get; set; }

    /// <summary>
    /// 扩展信息
    /// </summary>
    public StoreOrderActivityInfo? Info { get; set; }
}
