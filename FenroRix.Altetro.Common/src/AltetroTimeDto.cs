namespace FenroRix.Altetro.Common;

/// <summary>
/// 系统时间
/// </summary>
public class AltetroTimeDto
{
    /// <summary>
    /// 字段
    /// </summary>
    public string TimeField { get; set; }

    /// <summary>
    /// 时间名称
    /// </summary>
    public string TimeName { get; set; }

    /// <summary>
    /// 时间类型
    /// </summary>
    public int Type { get; set; }

    /// <summary>
    /// 开始时间
    /// </summary>
    public DateTimeOffset? StartTime { get; set; }

    /// <summary>
    /// 结束时间
    /// </summary>
    public DateTimeOffset? EndTime { get; set; }
}
