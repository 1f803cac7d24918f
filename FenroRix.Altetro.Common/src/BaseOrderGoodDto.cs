namespace FenroRix.Altetro.Common;

/// <summary>
/// Shared fields of one ordered item; OrderId points back to the owning order's Id.
/// </summary>
public abstract class BaseOrderGoodDto: BaseDto
{
    /// <summary>
    /// 订单id
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// 商品Id
    /// </summary>
    public Guid GoodId { get; set; }

    /// <summary>
    /// 商品名称
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// 下单时间
    /// </summary>
    public DateTimeOffset CreatedTime { get; set; }

    /// <summary>
    /// 数量
    /// </summary>
    public int Quantity { get; set; }

    /// <summary>
    /// 原价
    /// </summary>
    public double Price { get; set; }

    /// <summary>
    /// 原金额
    /// </summary>
    public double OriginalCost { get; set; }

    /// <summary>
    /// 实售价
    /// </summary>
    public double ActualCost { get; set; }

    /// <summary>
    /// 折扣
    /// </summary>
    public double Discount { get; set; }

    /// <summary>
    /// 备注
    /// </summary>
    public string? Remark { get; set; }

    /// <summary>
    /// 最后修改时间
    /// </summary>
    public DateTimeOffset? UpdatedTime { get; set; }

    /// <summary>
    /// Virtual so a derived item can build the text from its own extra data instead of storing it.
    /// </summary>
    public virtual string? Description { get; set; }

    /// <summary>
    /// 套餐组合
    /// </summary>
    public List<OrderGoodSetmeal>? Setmeal { get; set; }
}
