/*
 * Extends the base order-good DTO with final cost, status and an Info object, and overrides
 * Description to build its text from Info's Format and Attribute instead of storing a value.
 */
namespace FenroRix.Altetro.Common;

/// <summary>
/// 线上订单下单商品
/// </summary>
public class OutOrderGoodDto: BaseOrderGoodDto
{
    /// <summary>
    /// 最终金额
    /// </summary>
    public double FinalyCost { get; set; }

    /// <summary>
    /// 状态
    /// </summary>
    public string Status { get; set; }

    /// <summary>
    /// 信息
    /// </summary>
    public OutOrderGoodInfo Info { get; set; }

    public override string Description 
    {
        get
        {
            var description = string.Empty;
            if (!Info.Format.IsEmpty())
            {
                description += $"{Info.Format},";
            }
            if (!Info.Attribute.IsEmpty())
            {
                description += Info.Attribute;
            }
            // Trim removes the comma left when Format is set but Attribute is empty, e.g. "L,"
            // becomes "L"; with both set the result is "L,Spicy".
            return description.Trim(',');
        }
    }
}
