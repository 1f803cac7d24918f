namespace FenroRix.Altetro.Common;

/// <summary>
/// Bundle of one store's working data; every part is nullable, so a reader must check each before
/// use.
/// </summary>
public class ContextDataDto
{
    /// <summary>
    /// 门店数据
    /// </summary>
    public StoreDto? Store { get; set; }

    /// <summary>
    /// 商品数据
    /// </summary>
    public List<GoodDto>? Goods { get; set; }

    /// <summary>
    /// 桌台数据
    /// </summary>
    public List<DeskDto>? Desks { get; set; }

    /// <summary>
    /// 员工数据
    /// </summary>
    public List<StaffDto>? Staffs { get; set; }

    /// <summary>
    /// 打印机
    /// </summary>
    public List<PrinterDto>? Printers { get; set; }

    /// <summary>
    /// 字典数据
    /// </summary>
    public List<DataDicDto>? Dictionaries { get; set; }

    /// <summary>
    /// 当前库存
    /// </summary>
    public GoodStockDto? Stock { get; set; }
}
