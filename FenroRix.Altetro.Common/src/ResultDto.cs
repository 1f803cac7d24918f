namespace FenroRix.Altetro.Common;

/// <summary>
/// 输出结果
/// </summary>
public class ResultDto
{
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool Success { get; set; }

    /// <summary>
    /// 内容
    /// </summary>
    public string Content { get; set; }
}
