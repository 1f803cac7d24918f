namespace FenroRix.BrideTro.Application.Dtos;

/// <summary>
/// 设备类型
/// </summary>
public enum NotifyDeviceType
{
    /// <summary>
    /// API端
    /// </summary>
    Api,
    
    /// <summary>
    /// 收银端
    /// </summary>
    Cashier,
}
