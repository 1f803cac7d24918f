namespace FenroRix.BrideTro.Application;

/// <summary>
/// 升级信息
/// </summary>
public class UpgradeApiDto(bool needUpgrade, string? filePath)
{
    /// <summary>
    /// 是否需要升级
    /// </summary>
    public bool NeedUpgrade { get; } = needUpgrade;

    /// <summary>
    /// 升级包路径
    /// </summary>
    public string? FilePath { get; } = filePath;
}
