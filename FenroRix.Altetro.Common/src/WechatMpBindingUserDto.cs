namespace FenroRix.Altetro.Common;

/// <summary>
/// 微信已绑定用户
/// </summary>
public class WechatMpBindingUserDto
{
	/// <summary>
	/// openid
	/// </summary>
	public string openid { get; set; }

    /// <summary>
    /// 用户昵称
    /// </summary>
    public string nickname { get; set; }

    /// <summary>
    /// 微信头像路径
    /// </summary>
    public string headimgurl { get; set; }

    /// <summary>
    /// 创建时间
    /// </summary>
    public DateTimeOffset create_time { get; set; }

    /// <summary>
    /// 是否已经关注
    /// </summary>
    public bool IsSub { get; set; }
}
