namespace FenroRix.Altetro.Common;

/// <summary>
/// Label and value pair for a selection list.
/// </summary>
public class OptionDto
{
    /// <summary>
    /// 显示内容
    /// </summary>
    public string Label { get; set; }

    /// <summary>
    /// 显示值
    /// </summary>
    public string Value { get; set; }
}
