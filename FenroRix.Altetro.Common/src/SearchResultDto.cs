namespace FenroRix.Altetro.Common;

/// <summary>
/// 检索结果
/// </summary>
/// <typeparam name="T"></typeparam>
public class SearchResultDto<T>
{
    /// <summary>
    /// 总数
    /// </summary>
    public int Total { get; set; }

    /// <summary>
    /// 行数据
    /// </summary>
    public List<T>? Rows { get; set; }
}
