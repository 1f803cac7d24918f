namespace FenroRix.BrideTro.Application.Dtos;

/// <summary>
/// 语音通知设置
/// </summary>
public class VoiceNotificationSetting
{
    /// <summary>
    /// 设备类型
    /// </summary>
    public string DeviceType { get; set; }
    
    /// <summary>
    /// 设置
    /// </summary>
    public List<VoiceNotificationCashier> Cashiers { get; set; }
}

/// <summary>
/// 语音通知设置
/// </summary>
public class VoiceNotificationCashier
{
    /// <summary>
    /// 收银机姓名
    /// </summary>
    public string Name { get; set; }
    
    /// <summary>
    /// 机器
    /// </summary>
    public List<string> Desks { get; set; }
    
    /// <summary>
    /// 是否启用外卖通知
    /// </summary>
    public bool IsWaimaiNotify { get; set; } //预留，暂时不用
}
