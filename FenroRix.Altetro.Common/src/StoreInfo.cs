/*
 * Store settings: logo, contacts, payment number, description, opening times, open and auto-accept
 * flags, delivery freight, range and minimum amount, logistics type, notice, and the store's ids
 * on third-party platforms. LogoInfo, OpeningTime and PlatformInfo are its nested parts, and they
 * hold only strings with no parsing.
 */
namespace FenroRix.Altetro.Common;

public class StoreInfo
{
    public LogoInfo Logo { get; set; }
    public string Contract { get; set; }
    public string ContractPhone { get; set; }
    public string StorePayNo { get; set; }
    public int DiscountQuantity { get; set; }
    public bool IsSharedActive { get; set; }
    public string Description { get; set; }
    public OpeningTime[] OpeningTimes { get; set; }
    public bool IsOpened { get; set; }
    public bool IsAutoAccept { get; set; }
    public double Freight { get; set; }
    public double Range { get; set; }
    public double MinAmount { get; set; }
    public string LogisticsType { get; set; }
    public string Notice { get; set; }
    /// <summary>
    /// Nullable, unlike Freight, so an unset value stays distinct from zero.
    /// </summary>
    public double? MallFreight { get; set; }
    public PlatformInfo PlatformInfo { get; set; }
}

public class LogoInfo
{
    public string Max { get; set; }
    public string Min { get; set; }
}

public class OpeningTime
{
    public string OpenTime { get; set; }
    public string CloseTime { get; set; }
}

public class PlatformInfo
{
    public string JingdongId { get; set; }
    public string JingdongDeliveryMode { get; set; }
    public string MeituanId { get; set; }
    public string ElemeId { get; set; }
}
