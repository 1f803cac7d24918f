namespace FenroRix.Altetro.Common;

/// <summary>
/// Dictionary entry; a null StoreId leaves the entry tied to no store, and IsDelete marks removal
/// without dropping the row.
/// </summary>
public class DataDicDto: BaseDto
{
    /// <summary>
    /// 分组
    /// </summary>
    public string? Group { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTimeOffset? CreatedTime { get; set; }

    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid? StoreId { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 录入序号
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 信息
    /// </summary>
    public string? Info { get; set; }

    /// <summary>
    /// 是否删除
    /// </summary>
    public bool IsDelete { get; set; }
}
