using FenroRix.Altetro.Common.Models;

namespace FenroRix.Altetro.Common;

/// <summary>
/// 会员优惠券
/// </summary>
public class MemberCouponDto : BaseDto
{
    /// <summary>
    /// 优惠券标题
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 优惠码
    /// </summary>
    public string? Code { get; set; }

    /// <summary>
    /// 优惠券类型
    /// </summary>
    public string Type { get; set; }

    /// <summary>
    /// 领取时间
    /// </summary>
    public DateTimeOffset? CreatedTime { get; set; }

    /// <summary>
    /// 活动Id
    /// </summary>
    public Guid ActivityId { get; set; }

    /// <summary>
    /// 是否已使用
    /// </summary>
    public bool Used { get; set; }

    /// <summary>
    /// 使用时间
    /// </summary>
    public DateTimeOffset? UseTime { get; set; }

    /// <summary>
    /// 用户Id
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 门店名称
    /// </summary>
    public string? StoreName { get; set; }

    /// <summary>
    /// 剩余过期天数
    /// </summary>
    public int ExpireDay
    {
        // Days left is counted from the claim date plus the activity's ValidDays, with the claim
        // day included.
        get
        {
            // Without activity data there is no validity rule, so zero days are reported.
            if (Info == null)
            {
                return 0;
            }
            var nowDateTime = DateTimeOffset.Now.Date;
            var day = Info.ValidDays;
            // A missing CreatedTime counts as claimed today. Only dates are compared, so the time
            // of day does not matter.
            var days = (nowDateTime - (CreatedTime?.Date ?? nowDateTime)).Days;
            // Example: ValidDays 7, claimed 3 days ago gives 7 - 3 + 1 = 5; the result goes to
            // zero or below once the coupon has expired.
            return day - days + 1;
        }
    }

    public StoreActivityInfo? Info { get; set; }
}
