using FenroRix.Altetro.Common.Models;

namespace FenroRix.Altetro.Common;

/// <summary>
/// Goods record; Type tells a plain item from a set meal, Status whether it is enabled, Scope where
/// it applies, and Category holds a category Id rather than an object.
/// </summary>
public class GoodDto : BaseDto
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; } = null!;

    /// <summary>
    /// 拼音
    /// </summary>
    public string? Pinyin { get; set; }

    /// <summary>
    /// 拼音首字母
    /// </summary>
    public string? FirstLetter { get; set; }

    /// <summary>
    /// 所属门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 编码
    /// </summary>
    public string Code { get; set; } = null!;

    /// <summary>
    /// 介绍
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// 类型--普通商品还是套餐
    /// </summary>
    public GoodType Type { get; set; }

    /// <summary>
    /// 状态--是否启用
    /// </summary>
    public GoodStatus Status { get; set; }

    /// <summary>
    /// 应用范围
    /// </summary>
    public GoodScope Scope { get; set; }

    /// <summary>
    /// 所属分类
    /// </summary>
    public Guid Category { get; set; }

    /// <summary>
    /// 序号
    /// </summary>
    public int Sort { get; set; }

    /// <summary>
    /// 录入时间
    /// </summary>
    public DateTimeOffset CreatedTime { get; set; }

    /// <summary>
    /// 最后修改时间
    /// </summary>
    public DateTimeOffset? UpdatedTime { get; set; }

    /// <summary>
    /// 其它信息
    /// </summary>
    public GoodInfo? Info { get; set; }
}
