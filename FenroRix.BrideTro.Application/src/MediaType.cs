namespace FenroRix.BrideTro.Application;

/// <summary>
/// 媒体类型
/// </summary>
public enum MediaType
{
    /// <summary>
    /// 提醒订单
    /// </summary>
    StoreOrder, 
    
    /// <summary>
    /// 完成今日订单
    /// </summary>
    Out, 
    
    /// <summary>
    /// 打印预先订单
    /// </summary>
    AdvanceOrder, 
    
    /// <summary>
    /// 预先订单打印成功
    /// </summary>
    AdvanceOrderPrint, 
    
    /// <summary>
    /// 退款
    /// </summary>
    Refund, 
    
    /// <summary>
    /// 商城通知
    /// </summary>
    MallNotify, 
    
    /// <summary>
    /// 商城退款通知
    /// </summary>
    MallRefundNotify, 
}
