namespace FenroRix.Altetro.Common;

/// <summary>
/// 线上订单评论
/// </summary>
public class MallOrderCommentDto: BaseDto
{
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
    /// 评分
    /// </summary>
    public int Score { get; set; }

    /// <summary>
    /// 是否显示
    /// </summary>
    public bool IsShow { get; set; }

    /// <summary>
    /// 信息
    /// </summary>
    public MallOrderCommentInfo? Info { get; set; }
}
