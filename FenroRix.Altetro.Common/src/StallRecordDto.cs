namespace FenroRix.Altetro.Common;

/// <summary>
/// 收银统计报表摊位记录
/// </summary>
public class StallRecordDto
{
    /// <summary>
    /// 摊位ID
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 摊位备注
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// 产出金额
    /// </summary>
    public double Amount { get; set; }

    /// <summary>
    /// 实际金额
    /// </summary>
    public double ActualAmount { get; set; }
}
