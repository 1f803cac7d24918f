namespace FenroRix.Altetro.Common;

/// <summary>
/// 打印内容
/// </summary>
/// <typeparam name="T">打印内容</typeparam>
public class PrintContentDto<T> : BaseDto where T : class
{
    /// <summary>
    /// 门店Id
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 门店名称
    /// </summary>
    public string? StoreName { get; set; }

    /// <summary>
    /// 标题
    /// </summary>
    public string? Title { get; set; }

    /// <summary>
    /// 桌台
    /// </summary>
    public string? DeskName { get; set; }

    /// <summary>
    /// 员工姓名
    /// </summary>
    public string? StaffName { get; set; }

    /// <summary>
    /// 打印内容
    /// </summary>
    public T? Content { get; set; }

    /// <summary>
    /// 是否打印金额
    /// </summary>
    public bool IsPrintAmount  { get; set; } = true;

    /// <summary>
    /// 打印模式
    /// </summary>
    public PrintMode Mode  { get; set; }

    /// <summary>
    /// 打印方式
    /// </summary>
    public PrintMethod Method  { get; set; }

    /// <summary>
    /// 收银人员
    /// </summary>
    public string? CashierName { get; set; }
}
