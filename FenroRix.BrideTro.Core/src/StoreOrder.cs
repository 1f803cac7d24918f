using FenroRix.Altetro.Common;
using Microsoft.EntityFrameworkCore;

namespace FenroRix.BrideTro.Core;

/// <summary>
/// Indexed on the seconds timestamp so orders can be looked up by creation time without a full
/// scan.
/// </summary>
[Index(nameof(CreatedTimeStamp))]
public class StoreOrder : BaseEntity
{
    /// <summary>
    /// Order content is held as a single string rather than mapped columns.
    /// </summary>
    public string? Data { get; set; }
    
    /// <summary>
    /// 已经上传
    /// </summary>
    public bool Uploaded { get; set; }
    
    /// <summary>
    /// 秒级时间戳
    /// </summary>
    public long CreatedTimeStamp { get; set; }
    
    /// <summary>
    /// Uploaded and OrderStatus are independent fields; one does not set the other.
    /// </summary>
    public StoreOrderStatus OrderStatus { get; set; }
    
    /// <summary>
    /// 销售员
    /// </summary>
    public Guid? StaffId { get; set; }
    
    /// <summary>
    /// 收单员
    /// </summary>
    public Guid? AccountStaffId { get; set; }
    
    /// <summary>
    /// 支付时间
    /// </summary>
    public long PayTimeStamp { get; set; }
}
