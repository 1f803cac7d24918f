namespace FenroRix.Altetro.Common;

/// <summary>
/// 用户订购商品
/// </summary>
public class MallGoodDto: BaseDto
{
    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTimeOffset? CreatedTime { get; set; }

    /// <summary>
    /// 更新时间
    /// </summary>
    public DateTimeOffset? UpdatedTime { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 拼音
    /// </summary>
    public string? Pinyin { get; set; }

    /// <summary>
    /// 首字母
    /// </summary>
    public string? FirstLetter { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    public string? Code { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public GoodStatus Status { get; set; }

    /// <summary>
    /// 所属分类
    /// </summary>
    public Guid Category { get; set; }

    /// <summary>
    /// 排序序号
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 信息
    /// </summary>
    public MallGoodInfo? Info { get; set; }
}
