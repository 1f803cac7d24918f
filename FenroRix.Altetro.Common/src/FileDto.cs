namespace FenroRix.Altetro.Common;

/// <summary>
/// File content sent for a store; how Content is read depends on Type.
/// </summary>
public class FileDto
{
    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 内容
    /// </summary>
    public string Content { get; set; }

    /// <summary>
    /// 类型
    /// </summary>
    public FileType Type { get; set; }
}
