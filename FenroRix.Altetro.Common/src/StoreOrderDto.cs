using System.ComponentModel.DataAnnotations;

namespace FenroRix.Altetro.Common;

/// <summary>
/// 门店订单
/// </summary>
public class StoreOrderDto : BaseOrderDto<StoreOrderGoodDto>
{
    /// <summary>
    /// 实售价
    /// </summary>
    public double ActualCost { get; set; }

    /// <summary>
    /// 订单应完成时间
    /// </summary>
    public DateTimeOffset? DueTime { get; set; }

    /// <summary>
    /// 订单修改时间
    /// </summary>
    public DateTimeOffset? UpdatedTime { get; set; }

    /// <summary>
    /// 提交烹饪时间
    /// </summary>
    public DateTimeOffset? SubmitTime { get; set; }

    /// <summary>
    /// 折扣百分比
    /// </summary>
    public double Discount { get; set; }

    /// <summary>
    /// 优惠金额
    /// </summary>
    public double PreferentialCost { get; set; }

    /// <summary>
    /// 人数
    /// </summary>
    public int PeopleNumber { get; set; }

    /// <summary>
    /// 餐位费
    /// </summary>
    public double MealCost { get; set; }

    /// <summary>
    /// 小费
    /// </summary>
    public double Tips { get; set; }

    /// <summary>
    /// 用户Id
    /// </summary>
    public Guid? UserId { get; set; }

    /// <summary>
    /// 用户昵称
    /// </summary>
    public string? UserName { get; set; }

    /// <summary>
    /// 点单员工
    /// </summary>
    public Guid? StaffId { get; set; }

    /// <summary>
    /// 点单员工昵称
    /// </summary>
    public string? StaffName { get; set; }

    /// <summary>
    /// 结账员工
    /// </summary>
    public Guid? AccountStaffId { get; set; }

    /// <summary>
    /// 结账员工昵称
    /// </summary>
    public string? AccountStaffName { get; set; }

    /// <summary>
    /// 桌台Id
    /// </summary>
    public Guid DeskId { get; set; }

    /// <summary>
    /// 桌台名称
    /// </summary>
    public string DeskName { get; set; }

    /// <summary>
    /// 来源
    /// </summary>
    public OrderSource OrderSource { get; set; }

    /// <summary>
    /// 订单状态
    /// </summary>
    public StoreOrderStatus OrderStatus { get; set; }

    /// <summary>
    /// 附加信息
    /// </summary>
    public StoreOrderInfo? Info { get; set; }

    /// <summary>
    /// 支付记录
    /// </summary>
    public List<StoreOrderPaymentDto>? Payments { get; set; }

    /// <summary>
    /// 订单活动记录
    /// </summary>
    public List<StoreOrderActivityDto>? Activities { get; set; }

    /// <summary>
    /// 订单刷新触发Id
    /// </summary>
    public Guid PublishId { get; set; }

    /// <summary>
    /// 需要删除的商品Id
    /// </summary>
    public List<Guid>? DeleteGoodIds { get; set; }
}
