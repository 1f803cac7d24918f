namespace FenroRix.Altetro.Common;

/// <summary>
/// 用户商城订单
/// </summary>
public class MallOrderDto: BaseDto
{
    /// <summary>
    /// 录入时间
    /// </summary>
    public DateTimeOffset? CreatedTime { get; set; }

    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 门店名称
    /// </summary>
    public string? StoreName { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    public string? Code { get; set; }

    /// <summary>
    /// 订单原价
    /// </summary>
    public double OriginalCost { get; set; }

    /// <summary>
    /// 订单实付
    /// </summary>
    public double ReceiveCost { get; set; }

    /// <summary>
    /// 配送费
    /// </summary>
    public double Freight { get; set; }

    /// <summary>
    /// 用户Id
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>
    /// 配送方式
    /// </summary>
    public string? DeliveryMode { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public string? Status { get; set; }

    /// <summary>
    /// 支付完成时间
    /// </summary>
    public DateTimeOffset? PayTime { get; set; }

    /// <summary>
    /// 物流方式
    /// </summary>
    public string? LogisticsType { get; set; }

    /// <summary>
    /// 发票抬头
    /// </summary>
    public string? InvoiceName { get; set; }

    /// <summary>
    /// 纳税人识别号
    /// </summary>
    public string? InvoiceTax { get; set; }

    /// <summary>
    /// 完成时间
    /// </summary>
    public DateTimeOffset? FinishTime { get; set; }

    /// <summary>
    /// 扩展属性
    /// </summary>
    public MallOrderInfo? Info { get; set; }

    /// <summary>
    /// 订单商品
    /// </summary>
    public List<MallOrderGoodDto>? Goods { get; set; }

    /// <summary>
    /// 订单评论
    /// </summary>
    public List<MallOrderCommentDto>? Comments { get; set; }
}
