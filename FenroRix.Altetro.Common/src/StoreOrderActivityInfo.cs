/*
 * A named activity applied to a store order, with a numeric value and a remark.
 */
namespace FenroRix.Altetro.Common;

public class StoreOrderActivityInfo
{
    public string Name { get; set; }
    public double Value { get; set; }
    public string Remark { get; set; }
}
