namespace FenroRix.Altetro.Common;

/// <summary>
/// 门店订单打印
/// </summary>
public class PrintStoreOrderDto
{
    /// <summary>
    /// 订单Id
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// 收银人员
    /// </summary>
    public string? CashierName { get; set; }
}
