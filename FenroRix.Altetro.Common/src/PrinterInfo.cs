namespace FenroRix.Altetro.Common;

/// <summary>
/// IsContainer parses each GoodIds entry with Guid.Parse, so every entry must be valid Guid text.
/// </summary>
public class PrinterInfo
{
    /// <summary>
    /// 打印商品
    /// </summary>
    public string[] GoodIds { get; set; }
    /// <summary>
    /// 打印桌台单
    /// </summary>
    public string[] DeskIds { get; set; }
    /// <summary>
    /// 打印收银名称
    /// </summary>
    public string CachierName { get; set; }
}
