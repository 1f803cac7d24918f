using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Application.Dtos;

namespace FenroRix.BrideTro.Application;

/// <summary>
/// 客户端管理接口
/// </summary>
public interface IClientService
{
    /// <summary>
    /// 获取当前门店订单
    /// </summary>
    /// <returns></returns>
    Task<List<StoreOrderDto>> GetOrdersAsync();

    /// <summary>
    /// 查询记录
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    Task<List<StoreOrderDto>> GetOrdersAsync(SearchStoreOrderDto dto);

    /// <summary>
    /// 保存语音设置
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    Task SaveVoiceSettingAsync(VoiceNotificationSetting dto);
}
