/*
 * Builds a byte buffer of printer commands and sends it as one ticket. Print runs the PrintHeader,
 * PrintBody and PrintFooter hooks and then Send. Send appends a style reset, line feeds and a cut,
 * passes the bytes to PrintUtil.Send and clears Content, so the same instance can produce further
 * tickets. FontSize and Align cache the last style commands emitted, which lets repeated calls add
 * nothing. They start at size 1 and left. Commands added through PrintCmd directly, such as
 * LongitudinalDouble, do not update them.
 */
namespace FenroRix.Altetro.Common;

public abstract class PrintBase<TOrder, TGood>
    where TOrder : BaseOrderDto<TGood>
    where TGood : BaseOrderGoodDto
{
    protected List<byte> Content { get; } = [];
    protected int FontSize { get; private set; } = 1;
    protected string Align { get; private set; } = "Left";

    public PrintBase(PrinterDto printer, PrintContentDto<TOrder> printOption)
    {
        Printer = printer;
        PrintOption = printOption;
        Order = printOption.Content;
    }

    protected PrinterDto Printer { get; }
    public PrintContentDto<TOrder> PrintOption { get; }
    protected TOrder Order { get; }

    protected virtual List<TGood> Goods => Order.Goods;

    public virtual void Print()
    {
        PrintHeader();
        PrintBody();
        PrintFooter();
        Send();
    }

    protected virtual void PrintHeader()
    {
    }

    protected virtual void PrintBody()
    {
    }

    protected virtual void PrintFooter()
    {
        SetFontSize(1);
        NextLine(2);
    }

    protected void Send()
    {
        // The reset leaves size 1 and left in both the cache and the buffer, so the next ticket
        // from this instance starts from a known style.
        SetFontSize(1);
        SetLeft();
        NextLine(3);
        Cut();
        PrintUtil.Send(Printer, Content.ToArray());
        Content.Clear();
    }

    protected virtual void PrintGood(TGood good)
    {
        var name = good.Name;
        if (!string.IsNullOrEmpty(good.Description)) name = name + "(" + good.Description + ")";

        var quantity = "*" + good.Quantity;
        var actualCost = Math.Round(good.ActualCost * good.Quantity, 1).ToString();

        var actualCostSpace = string.Empty;

        // Pads quantity and cost into a six-character column. For Quantity 2 and ActualCost 12.5,
        // quantity is "*2" and cost is "25", so two spaces give "*2  25". When the parts already
        // exceed six characters, no space is added.
        for (var i = 0; i < 6 - quantity.Length - actualCost.Length; i++) actualCostSpace += " ";

        actualCost = $"{quantity}{actualCostSpace}{actualCost}";

        LeftRightLine(name, actualCost);

        // A null Setmeal stops here, and an empty one prints no sub-lines. Sub-lines print at size
        // 1, and the earlier size is restored afterwards.
        if (good.Setmeal == null) return;

        var size = FontSize;
        SetFontSize();
        good.Setmeal.ForEach(setmeal => { Add("  - " + setmeal.Name); });
        SetFontSize(size);
    }

    #region private method

    protected void Add(byte[] buffer)
    {
        Content.AddRange(buffer);
    }

    protected void Add(string content)
    {
        if (content == null) return;
        // Null content is skipped entirely. Otherwise every text line ends with a line feed, and a
        // null result from ToGbk adds no bytes but still feeds a line.
        Add(content.ToGbk() ?? []);
        NextLine();
    }

    protected void LeftRightLine(string left, string right, bool rightWrapper = false)
    {
        // The cached FontSize is passed to the layout call, and a line feed follows each pair.
        var format = Printer.Format.ToPrintFormat();
        var cmd = rightWrapper ? 
            PrintCmd.PrintLineLeftRight2(left, right, format, FontSize) : 
            PrintCmd.PrintLineLeftRight(left, right, format, FontSize);
        Add(cmd);
        NextLine();
    }

    protected void SetFontSize(int fontsize = 1)
    {
        // Skips the command when the size is unchanged; the default argument of 1 returns to
        // normal size.
        if (FontSize == fontsize) return;

        FontSize = fontsize;
        Add(PrintCmd.FontSizeSetBig(fontsize));
    }

    // 居中
    protected void SetCenter()
    {
        if (Align == "Center") return;

        Align = "Center";
        Add(PrintCmd.AlignCenter());
    }

    // 居右
    protected void SetRight()
    {
        if (Align == "Right") return;

        Align = "Right";
        Add(PrintCmd.AlignRight());
    }

    // 居左
    protected void SetLeft()
    {
        if (Align == "Left") return;

        Align = "Left";
        Add(PrintCmd.AlignLeft());
    }

    // 切纸命令
    protected void Cut()
    {
        Add(PrintCmd.FeedPaperCutAll());
    }

    // 走纸行
    protected void NextLine(int num = 1)
    {
        Add(PrintCmd.NextLine(num));
    }

    // 粗体
    protected void SetBold()
    {
        Add(PrintCmd.BoldOn());
    }

    // 取消粗体
    protected void SetUnBold()
    {
        Add(PrintCmd.BoldOff());
    }

    // 分割线
    protected void SetSplit(string name = "", string flag = "-")
    {
        if (string.IsNullOrEmpty(name))
            Add(PrintCmd.SplitLine(flag, Printer.Format.ToPrintFormat()));
        else
            Add(PrintCmd.SplitText(flag, name, Printer.Format.ToPrintFormat()));
        NextLine();
    }

    // 倍高倍宽
    protected void LongitudinalDouble()
    {
        Add(PrintCmd.LongitudinalDouble());
    }

    // 倍高倍宽取消
    protected void ZoomCancel()
    {
        Add(PrintCmd.ZoomCancel());
    }
    
    // 设置字体
    protected void SelectFontA()
    {
        Add(PrintCmd.SelectFontA());
    }
    
    // 设置字体
    protected void SelectFontB()
    {
        Add(PrintCmd.SelectFontB());
    }

    // 设置字体
    protected void SelectFontC()
    {
        Add(PrintCmd.SelectFontC());
    }
    
    /// <summary>
    /// 重置
    /// </summary>
    protected void Reset()
    {
        SetFontSize(1);
        SetLeft();
    }
    #endregion
}
