namespace FenroRix.Altetro.Common.Models;

public class GoodInfo
{
}

/// <summary>
/// A coupon stays valid until ValidEndTime or for ValidDays after it is claimed.
/// </summary>
public class MarketingInfo
{
    public DateTimeOffset? ValidEndTime { get; set; }
    public int ValidDays { get; set; }
}
