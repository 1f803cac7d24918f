namespace FenroRix.Altetro.Common;

/// <summary>
/// Shared header of an order; T ties each order type to its own line-item type, so Goods holds only
/// matching items.
/// </summary>
public abstract class BaseOrderDto<T>: BaseDto where T : BaseOrderGoodDto
{
    /// <summary>
    /// 订单编号
    /// </summary>
    public string? Code { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTimeOffset? CreatedTime { get; set; }

    /// <summary>
    /// 日编号
    /// </summary>
    public int? DayNo { get; set; }

    /// <summary>
    /// 支付时间
    /// </summary>
    public DateTimeOffset? PayTime { get; set; }

    /// <summary>
    /// 订单原价
    /// </summary>
    public double OriginalCost { get; set; }

    /// <summary>
    /// 订单实付
    /// </summary>
    public double ReceiveCost { get; set; }

    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 门店名称
    /// </summary>
    public string? StoreName { get; set; }

    /// <summary>
    /// 订单商品
    /// </summary>
    public virtual List<T>? Goods { get; set; }
}
