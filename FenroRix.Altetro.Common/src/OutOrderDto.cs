namespace FenroRix.Altetro.Common;

/// <summary>
/// 外卖订单
/// </summary>
public class OutOrderDto: BaseOrderDto<OutOrderGoodDto>
{
    /// <summary>
    /// 餐盒费
    /// </summary>
    public double PackagePrice { get; set; }

    /// <summary>
    /// 配送费
    /// </summary>
    public double Freight { get; set; }

    /// <summary>
    /// 用户Id
    /// </summary>
    public Guid UserId { get; set; }

    /// <summary>
    /// 联系人性别
    /// </summary>
    public Gender Gender { get; set; }

    /// <summary>
    /// 纬度
    /// </summary>
    public double Lat { get; set; }

    /// <summary>
    /// 经度
    /// </summary>
    public double Lng { get; set; }

    /// <summary>
    /// 配送方式--自己送或第三方配送
    /// </summary>
    public string? DeliveryMode { get; set; }

    /// <summary>
    /// 配送时间
    /// </summary>
    public string? DeliveryTime { get; set; }

    /// <summary>
    /// 订单状态
    /// </summary>
    public OutOrderStatus Status { get; set; }

    /// <summary>
    /// 退款状态
    /// </summary>
    public string? RefundStatus { get; set; }

    /// <summary>
    /// 物流方式
    /// </summary>
    public string? LogisticsType { get; set; }

    /// <summary>
    /// 发票抬头
    /// </summary>
    public string? InvoiceName { get; set; }

    /// <summary>
    /// 纳税人识别号
    /// </summary>
    public string? InvoiceTax { get; set; }

    /// <summary>
    /// 下单次数
    /// </summary>
    public int Times { get; set; }

    /// <summary>
    /// 是否已评论
    /// </summary>
    public bool IsCommented { get; set; }

    /// <summary>
    /// 信息
    /// </summary>
    public OutOrderInfo? Info { get; set; }

    /// <summary>
    /// 评论
    /// </summary>
    public List<OutOrderCommentDto>? Comments { get; set; }

    /// <summary>
    /// Builds a short summary of the ordered goods, for example "Rice(Large)+Tea".
    /// </summary>
    public string GetGoodDescription()
    {
        // Text is added in a loop, which is fine for the few items an order holds.
        var desc = string.Empty;
        Goods?.ForEach(good =>
        {
            var name = good.Name;
            // Info is read without a null check, so every item needs Info set or this throws.
            if (!good.Info.Format.IsEmpty())
            {
                name += $"({good.Info.Format})";
            }

            // Each name gets a trailing '+'; the trim below removes only the one after the last
            // name.
            desc += $"{name}+";
        });
        // With no goods the result stays an empty string.
        desc = desc.Trim('+');
        // Up to 19 characters are returned as they are. From 20 on, the first 16 are kept and
        // "..." is added, so the result never goes past 19 characters.
        return desc.Length < 20
            ? desc
            : $"{desc[..16]}...";
    }
}
