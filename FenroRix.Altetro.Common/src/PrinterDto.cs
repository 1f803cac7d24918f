namespace FenroRix.Altetro.Common;

/// <summary>
/// Network printer; Quantity is the number of copies per print job, Status switches the printer on
/// or off, and Scope sets which business it serves.
/// </summary>
public class PrinterDto: BaseDto
{
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; } = null!;

    /// <summary>
    /// IP
    /// </summary>
    public string Ip { get; set; } = null!;

    /// <summary>
    /// 端口
    /// </summary>
    public int Port { get; set; }

    /// <summary>
    /// 打印机型号
    /// </summary>
    public PrinterType Type { get; set; }

    /// <summary>
    /// 打印份数
    /// </summary>
    public int Quantity { get; set; }

    /// <summary>
    /// 打印方式
    /// </summary>
    public PrinterMode Mode { get; set; }

    /// <summary>
    /// 打印内容格式
    /// </summary>
    public PrinterFormat Format { get; set; }

    /// <summary>
    /// 适用业务
    /// </summary>
    public PrinterScope Scope { get; set; }

    /// <summary>
    /// 开关
    /// </summary>
    public PrinterStatus Status { get; set; }

    /// <summary>
    /// 所属门店
    /// </summary>
    public Guid StoreId { get; set; }

    /// <summary>
    /// 扩展信息
    /// </summary>
    public PrinterInfo Info { get; set; }
}
