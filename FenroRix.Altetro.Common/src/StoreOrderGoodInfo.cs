/*
 * Extra details of a good in an in-store order: user and staff names, the Src and Mini strings,
 * refund reason, discount flag, format, attribute, category and unit text, due time, set-meal
 * parts and materials.
 */
namespace FenroRix.Altetro.Common;

public class StoreOrderGoodInfo
{
    public string UserName { get; set; }
    public string StaffName { get; set; }
    public string Src { get; set; }
    public string Mini { get; set; }
    public string RefundReason { get; set; }
    public bool IsDiscount { get; set; }
    public string Format { get; set; }
    public string Attribute { get; set; }
    public string CategoryName { get; set; }
    public string Unit { get; set; }
    public DateTimeOffset? DueTime { get; set; }
    public OrderGoodSetmeal[] SetMeal { get; set; }
    public List<GoodMakeupInfo> Materials { get; set; }
}
