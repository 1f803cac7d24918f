namespace FenroRix.Altetro.Common;

/// <summary>
/// 订单商品
/// </summary>
public class StoreOrderGoodDto : BaseOrderGoodDto
{
    /// <summary>
    /// 点餐人Id
    /// </summary>
    public Guid? UserId { get; set; }

    /// <summary>
    /// 点单服务员
    /// </summary>
    public Guid? StaffId { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public StoreOrderGoodStatus Status { get; set; }

    /// <summary>
    /// 提交时间
    /// </summary>
    public DateTimeOffset? SubmitTime { get; set; }

    /// <summary>
    /// 退款时间
    /// </summary>
    public DateTimeOffset? RefundedTime { get; set; }

    /// <summary>
    /// 数据渠道
    /// </summary>
    public OrderSource DataSource  { get; set; }

    /// <summary>
    /// 扩展信息
    /// </summary>
    public StoreOrderGoodInfo? Info { get; set; }
}
