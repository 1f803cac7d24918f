namespace FenroRix.Altetro.Common;

/// <summary>
/// 门店
/// </summary>
public class StoreDto : BaseDto
{
    /// <summary>
    /// 门店编号
    /// </summary>
    public string Code { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 其它信息
    /// </summary>
    public StoreInfo Info { get; set; }
}

/// <summary>
/// 员工
/// </summary>
public class StaffDto : BaseDto
{
    /// <summary>
    /// 姓名
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 登录名
    /// </summary>
    public string UserName { get; set; }

    /// <summary>
    /// Lower-case hex MD5 of the password.
    /// </summary>
    public string Password { get; set; }

    /// <summary>
    /// 其它信息
    /// </summary>
    public StaffInfo Info { get; set; }
}

/// <summary>
/// 会员
/// </summary>
public class AppUserDto : BaseDto
{
    /// <summary>
    /// 用户昵称
    /// </summary>
    public string? UserName { get; set; }
}

/// <summary>
/// Notice between the cashier and XProcess; Data carries the payload of the Type.
/// </summary>
public class XProcessNotifyDto
{
    public XProcessNotifySource Source { get; set; }
    public XProcessNotifyType Type { get; set; }
    public object? Data { get; set; }
}
