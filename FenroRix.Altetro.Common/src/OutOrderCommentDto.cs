namespace FenroRix.Altetro.Common;

/// <summary>
/// 外卖订单评论
/// </summary>
public class OutOrderCommentDto: BaseDto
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
    /// 订单Id
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// 订单商品Id
    /// </summary>
    public Guid? OrderGoodId { get; set; }

    /// <summary>
    /// 商品Id
    /// </summary>
    public Guid? GoodId { get; set; }

    /// <summary>
    /// 用户Id
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>
    /// 配送评分
    /// </summary>
    public int DeliveryScore { get; set; }

    /// <summary>
    /// 物流方式
    /// </summary>
    public string? LogisticsType { get; set; }

    /// <summary>
    /// 订单评分
    /// </summary>
    public int OrderScore { get; set; }

    /// <summary>
    /// 是否显示
    /// </summary>
    public bool IsShow { get; set; }

    /// <summary>
    /// 额外信息
    /// </summary>
    public OutOrderCommentInfo? Info { get; set; }
}
