namespace FenroRix.Altetro.Common;

/// <summary>
/// 微信已绑定管理员
/// </summary>
public class WechatBindingManagerDto
{
    /// <summary>
    /// Id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 门店名称
    /// </summary>
    public string StoreName { get; set; }

    /// <summary>
    /// 用户Id
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>
    /// 昵称
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// 头像地址
    /// </summary>
    public string? Face { get; set; }

    /// <summary>
    /// 录入时间
    /// </summary>
    public DateTimeOffset CreatedTime { get; set; }
}
