namespace FenroRix.Altetro.Common;

/// <summary>
/// Order pushed by a delivery platform. OrderSource holds a PlatformOrderSource name as text, and
/// the receipt prints Info.Goods.
/// </summary>
public class PlatformOrderDto : BaseOrderDto<PlatformOrderGood>
{
    /// <summary>
    /// 订单来源
    /// </summary>
    public string OrderSource { get; set; }

    /// <summary>
    /// 平台展示订单号
    /// </summary>
    public string OrderIdView { get; set; }

    /// <summary>
    /// 包装费
    /// </summary>
    public double PackagePrice { get; set; }

    /// <summary>
    /// 配送费
    /// </summary>
    public double Freight { get; set; }

    /// <summary>
    /// 其它信息
    /// </summary>
    public PlatformOrderInfo Info { get; set; }
}

public class PlatformOrderGood : BaseOrderGoodDto
{
}

/// <summary>
/// PrintTimes 0 means the first print; a higher count marks the receipt as a reprint.
/// </summary>
public class PlatformOrderInfo
{
    public DateTimeOffset? DeliveryTime { get; set; }
    public string Caution { get; set; }
    public List<PlatformOrderGood> Goods { get; set; }
    public string TablewareOption { get; set; }
    public int PrintTimes { get; set; }
    public List<PlatformOrderActivity> Activities { get; set; }
    public string RecipientName { get; set; }
    public string RecipientPhone { get; set; }
    public string RecipientAddress { get; set; }
    public string TaxpayerId { get; set; }
    public string InvoiceTitle { get; set; }
}

public class PlatformOrderActivity
{
    public string Remark { get; set; }
    public double ReduceFee { get; set; }
}
