/*
 * Coupon view for a user. ExpireDay counts the remaining days from its marketing info and takes
 * the later of a fixed end date and a validity window counted from creation.
 */
using FenroRix.Altetro.Common.Models;

namespace FenroRix.Altetro.Common;

public class UserCouponDto : BaseDto
{
    /// <summary>
    /// 优惠券标题
    /// </summary>
    public string? Title { get; set; }

    /// <summary>
    /// 优惠券类型
    /// </summary>
    public MarketingType Type { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTimeOffset? CreatedTime { get; set; }

    /// <summary>
    /// 营销活动Id
    /// </summary>
    public Guid MarketingId { get; set; }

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
    /// 剩余过期天数
    /// </summary>
    public int ExpireDay
    {
        get
        {
            if (Info == null)
            {
                return 0;
            }
            var nowTime = DateTimeOffset.Now.Date;
            // A missing ValidEndTime counts as yesterday, giving -1, so a non-negative window from
            // ValidDays wins.
            var haveDay = ((Info.ValidEndTime ?? nowTime.AddDays(-1)) - nowTime).Days;
            var day = Info.ValidDays;
            var days = (nowTime - (CreatedTime?.Date ?? nowTime)).Days;
            var fixedDay = day - days ;
            // Example: an end date 5 days ahead gives 5, and ValidDays 7 with creation 3 days ago
            // gives 4. The result is max(5,4)+1 = 6, so today counts as a day.
            return (haveDay > fixedDay ? haveDay : fixedDay) + 1;
        }
    }

    public MarketingInfo? Info { get; set; }
}
