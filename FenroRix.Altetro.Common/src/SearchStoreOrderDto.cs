namespace FenroRix.Altetro.Common;

/// <summary>
/// 查询门店订单
/// </summary>
public class SearchStoreOrderDto
{
    /// <summary>
    /// 结账员工
    /// </summary>
    public Guid? AccountStaffId { get; set; }

    /// <summary>
    /// 开始时间
    /// </summary>
    public DateTimeOffset? StartTime { get; set; }

    /// <summary>
    /// 结束时间
    /// </summary>
    public DateTimeOffset? EndTime { get; set; }

    /// <summary>
    /// 订单状态
    /// </summary>
    public StoreOrderStatus Status { get; set; }
}
