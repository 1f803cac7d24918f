namespace FenroRix.Altetro.Common;

/// <summary>
/// Login request; IsEncrypt says whether Password still needs encrypting before it is checked.
/// </summary>
public class LoginDto
{
    /// <summary>
    /// 账号
    /// </summary>
    public string UserName { get; set; }

    /// <summary>
    /// 密码
    /// </summary>
    public string Password { get; set; }

    /// <summary>
    /// 密码是否需要加密
    /// </summary>
    public bool IsEncrypt { get; set; }
}
