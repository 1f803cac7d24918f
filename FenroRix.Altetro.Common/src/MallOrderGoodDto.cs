namespace FenroRix.Altetro.Common;

/// <summary>
/// 用户下单商品
/// </summary>
public class MallOrderGoodDto : BaseDto
{
    /// <summary>
    /// 订单Id
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// 商品Id
    /// </summary>
    public Guid GoodId { get; set; }

    /// <summary>
    /// 商品名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 下单数量
    /// </summary>
    public double Quantity { get; set; }

    /// <summary>
    /// 价格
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
    /// 最终金额
    /// </summary>
    public double FinalyCost { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public string Status { get; set; }

    /// <summary>
    /// 信息
    /// </summary>
    public MallOrderGoodInfo? Info { get; set; }
}
