namespace FenroRix.Altetro.Common;

/// <summary>
/// 导出表列属性
/// </summary>
public class AltetroExcelColumn
{
    /// <summary>
    /// 列宽
    /// </summary>
    public int Width { get; set; } = 10;

    /// <summary>
    /// 列标签
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// 行号
    /// </summary>
    public int RowIndex { get; set; } = 1;
}
