/*
 * Plain data holders for product, store and business-hours data, with no behavior of their own.
 * JdProduct nests a JdDailyTimeInfo, which pairs weekday numbers with a list of JdDailyTime start
 * and end strings; JdStore carries only a station number and name. Property names are lower camel
 * case, unlike the rest of the code.
 */
namespace FenroRix.Altetro.Common.Jingdong;

/// <summary>
/// 桥梁_营业时间
/// </summary>
public class JdDailyTime
{
    /// <summary>
    /// 营业时间段_起始时间
    /// </summary>
    public string startTime { get; set; }
    
    /// <summary>
    /// 营业时间段_终止时间
    /// </summary>
    public string endTime { get; set; }
}

/// <summary>
/// 桥梁商品_营业时间信息
/// </summary>
public class JdDailyTimeInfo
{
    /// <summary>
    /// 营业时间信息_周列表 (取值范围[1,7],1表示周一)
    /// </summary>
    public List<int> weekList { get; set; }
    
    /// <summary>
    /// 营业时间信息_营业时间列表
    /// </summary>
    public List<JdDailyTime> dailyTime { get; set; }
}

/// <summary>
/// 桥梁_商品返回
/// </summary>
public class JdProduct
{
    public string stationNo { get; set; }
    public string outStationNo { get; set; }
    public long skuId { get; set; }
    public string outSkuId { get; set; }
    public long superId { get; set; } 
    public string outSuperId { get; set; }
    public string skuName { get; set; }
    public long categoryId { get; set; }  
    public long brandId { get; set; }
    public int fixedStatus { get; set; }
    public int vendibility { get; set; }  
    public int currentQty { get; set; }   
    public int orderQty { get; set; }
    /// <summary>
    /// No property has an initializer, so images, customAttrList, salePointList and dailyTimeInfo
    /// stay null until assigned; callers should check before iterating.
    /// </summary>
    public string[] images { get; set; }
    public string productDesc { get; set; }
    public int ifViewDesc { get; set; }
    public int singleNoDelivery { get; set; } 
    public int limitBuyNum { get; set; }  
    public double packageFee { get; set; }    
    public int perPackage { get; set; }
    public List<JdCustomAttr> customAttrList { get; set; }
    public string saleAttrValueId { get; set; }
    public string saleAttrValueName { get; set; }
    public List<string> salePointList { get; set; }
    /// <summary>
    /// skuPrice is an int while packageFee and weight are doubles, so arithmetic mixing them
    /// converts to double.
    /// </summary>
    public int skuPrice { get; set; }
    public double weight { get; set; }
    public string upcCode { get; set; }
    public JdDailyTimeInfo dailyTimeInfo { get; set; }
}

/// <summary>
/// 京东店铺
/// </summary>
public class JdStore
{
    /// <summary>
    /// 站点编码，五位数字，京东标识
    /// </summary>
    public string stationNo { get; set; }
    /// <summary>
    /// 站点名称
    /// </summary>
    public string stationName { get; set; }
}
