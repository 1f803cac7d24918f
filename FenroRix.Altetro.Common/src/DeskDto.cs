namespace FenroRix.Altetro.Common;

/// <summary>
/// Table record; Name and Code are declared non-null but start unset, so they must be filled before
/// use.
/// </summary>
public class DeskDto : BaseDto
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; } = null!;

    /// <summary>
    /// 编码
    /// </summary>
    public string Code { get; set; } = null!;

    /// <summary>
    /// 可容纳人数
    /// </summary>
    public int Quantity { get; set; }

    /// <summary>
    /// 录入时间
    /// </summary>
    public DateTimeOffset? CreatedTime { get; set; }

    /// <summary>
    /// 排序--展示时排序用
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid? StoreId { get; set; }

    /// <summary>
    /// 区域Id
    /// </summary>
    public Guid CategoryId { get; set; }
}
