using FenroRix.Altetro.Common;

namespace FenroRix.BrideTro.Application;

/// <summary>
/// 客户端事件类型
/// </summary>
public enum EventBusType
{
    /// <summary>
    /// 打印机测试
    /// </summary>
    PrinterTest, 
    
    /// <summary>
    /// 打印订单
    /// </summary>
    PrintOrder, 
    
    /// <summary>
    /// 订单状态变更
    /// </summary>
    OrderInfoChange, 
    
    /// <summary>
    /// 门店属性变更
    /// </summary>
    StoreInfoChange, 
    
    /// <summary>
    /// 切换班次
    /// </summary>
    SwitchJob,
    
    /// <summary>
    /// 新增云端订单
    /// </summary>
    ServiceOrderChange,
    
    /// <summary>
    /// 云端订单确认提交
    /// </summary>
    ServiceOrderSubmit,
    
    /// <summary>
    /// 商城订单接单成功
    /// </summary>
    ConfirmOrder,
    
    /// <summary>
    /// 支付成功
    /// </summary>
    PaySuccess,
    
    /// <summary>
    /// 完成订单
    /// </summary>
    FinishOrder,
    
    /// <summary>
    /// 打印本地订单
    /// </summary>
    PrintStoreOrder
}
