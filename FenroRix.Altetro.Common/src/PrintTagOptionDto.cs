namespace FenroRix.Altetro.Common;

/// <summary>
/// 标签
/// </summary>
public class PrintTagOptionDto
{
    /// <summary>
    /// 标签Id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 标签名称
    /// </summary>
    public string? Name { get; set; }
}
