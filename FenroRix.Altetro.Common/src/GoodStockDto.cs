namespace FenroRix.Altetro.Common;

/// <summary>
/// One stock record per store and day; Date is a yyyy-MM-dd string, so it compares correctly as
/// text.
/// </summary>
public class GoodStockDto: BaseDto
{
    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 库存录入时间
    /// </summary>
    public DateTimeOffset CreatedTime { get; set; }

    /// <summary>
    /// 库存修改时间
    /// </summary>
    public DateTimeOffset? UpdatedTime { get; set; }

    /// <summary>
    /// 日期（yyyy-MM-dd）
    /// </summary>
    public string Date { get; set; }

    /// <summary>
    /// 当日首次录入库存的员工
    /// </summary>
    public Guid CreatedStaffId { get; set; }

    /// <summary>
    /// 当日最后一次修改库存的员工
    /// </summary>
    public Guid? UpdatedStaffId { get; set; }

    /// <summary>
    /// 店铺库存信息
    /// </summary>
    public GoodStockInfo? Info { get; set; }
}
