/*
 * Records a stored order's Guid with a seconds timestamp, as a separate Guid-keyed row not derived
 * from BaseEntity.
 */
using System.ComponentModel.DataAnnotations;
using Furion.DatabaseAccessor;
using Microsoft.EntityFrameworkCore;

namespace FenroRix.BrideTro.Core;

/// <summary>
/// Both indexes are non-unique, so one OrderId may appear on several rows.
/// </summary>
[Index(nameof(OrderId))]
[Index(nameof(CreatedTimeStamp))]
public class WriteFailOrder : IEntity
{
    [Key]
    public Guid Id { get; set; }
    
    /// <summary>
    /// 存储订单ID
    /// </summary>
    public Guid OrderId { get; set; }

    /// <summary>
    /// 秒级时间戳
    /// </summary>
    public long CreatedTimeStamp { get; set; }
}
