using FenroRix.Altetro.Common.Models;

namespace FenroRix.Altetro.Common;

/// <summary>
/// Marketing activity; a null StartTime or EndTime leaves that end of the period open.
/// </summary>
public class MarketingDto : BaseDto
{
    /// <summary>
    /// 标题
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    public MarketingType Type { get; set; }

    /// <summary>
    /// 开始时间
    /// </summary>
    public DateTimeOffset? StartTime { get; set; }

    /// <summary>
    /// 结束时间
    /// </summary>
    public DateTimeOffset? EndTime { get; set; }

    /// <summary>
    /// 是否启用
    /// </summary>
    public bool IsEnable { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 其它信息
    /// </summary>
    public MarketingInfo? Info { get; set; }
}
