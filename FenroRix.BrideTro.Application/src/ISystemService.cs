using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;

namespace FenroRix.BrideTro.Application;

/// <summary>
/// 系统管理接口
/// </summary>
public interface ISystemService
{
    /// <summary>
    /// 获取App配置到附件
    /// </summary>
    /// <returns></returns>
    Task<List<AppSetting>> GetAppSettingAsync();

    /// <summary>
    /// 保存StoreId到附件
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Task SaveStoreIdAsync(Guid id);
    
    /// <summary>
    /// 保存上下文数据到本地
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    Task SaveContextDataAsync(ContextDataDto dto);
}
