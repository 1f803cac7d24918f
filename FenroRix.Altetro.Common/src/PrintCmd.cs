namespace FenroRix.Altetro.Common;

/// <summary>
/// ESC/POS command builders. Text is GBK, and a character's column count is its GBK byte count,
/// so a CJK character takes 2. Rows are padded to the full width and end without a line feed: a
/// full row wraps by itself, and a following NextLine prints it without a blank line.
/// </summary>
public static class PrintCmd
{
    /// <summary>
    /// Left text, spaces, then right text, across width / fontSize columns. When both do not fit,
    /// the right text goes right-aligned onto the next line.
    /// </summary>
    public static byte[] PrintLineLeftRight(string left, string right, int width, int fontSize = 1)
    {
        var cols = width / fontSize;
        var line = Cols(left) + 1 + Cols(right) <= cols ? left + Spaces(cols - Cols(left) - Cols(right)) : left + "\n" + Spaces(cols - Cols(right));
        return (line + right).ToGbk();
    }

    /// <summary>
    /// As PrintLineLeftRight while both fit. A longer right text starts after the left text and
    /// wraps onto further lines indented to the same column.
    /// </summary>
    public static byte[] PrintLineLeftRight2(string left, string right, int width, int fontSize = 1)
    {
        var cols = width / fontSize;
        if (Cols(left) + 1 + Cols(right) <= cols) return PrintLineLeftRight(left, right, width, fontSize);
        var indent = Spaces(Cols(left) + 1);
        var room = Math.Max(cols - indent.Length, 2);
        var lines = new List<string> { "" };
        foreach (var c in right)
        {
            if (Cols(lines[^1] + c) > room) lines.Add("");
            lines[^1] += c;
        }
        return (left + " " + string.Join("\n" + indent, lines)).ToGbk();
    }

    /// <summary>
    /// Name, count and amount: the last two columns are right-aligned in a quarter of the width
    /// each, with at least one space before each column.
    /// </summary>
    public static byte[] PrintLineLeftMidRight(string left, string mid, string right, int width)
    {
        var rightPad = Math.Max(width / 4 - Cols(right), 1);
        var midPad = Math.Max(width / 4 - Cols(mid), 1);
        var leftPad = Math.Max(width - Cols(left) - midPad - Cols(mid) - rightPad - Cols(right), 1);
        return (left + Spaces(leftPad) + Spaces(midPad) + mid + Spaces(rightPad) + right).ToGbk();
    }

    /// <summary>
    /// GS ! n: width and height both multiplied by size (1 to 3).
    /// </summary>
    public static byte[] FontSizeSetBig(int size) => [0x1D, 0x21, (byte)((size - 1) * 0x11)];

    public static byte[] AlignLeft() => [0x1B, 0x61, 0];

    public static byte[] AlignCenter() => [0x1B, 0x61, 1];

    public static byte[] AlignRight() => [0x1B, 0x61, 2];

    public static byte[] BoldOn() => [0x1B, 0x45, 1];

    public static byte[] BoldOff() => [0x1B, 0x45, 0];

    public static byte[] NextLine(int n = 1) => Enumerable.Repeat((byte)0x0A, n).ToArray();

    public static byte[] SplitLine(string flag, int width) => Repeat(flag, width / Cols(flag)).ToGbk();

    /// <summary>
    /// The text centred inside a rule of flag.
    /// </summary>
    public static byte[] SplitText(string flag, string text, int width)
    {
        var left = Repeat(flag, (width - Cols(text)) / 2 / Cols(flag));
        return (left + text + Repeat(flag, (width - Cols(left) - Cols(text)) / Cols(flag))).ToGbk();
    }

    /// <summary>
    /// GS ! 0x01: double height, normal width.
    /// </summary>
    public static byte[] LongitudinalDouble() => [0x1D, 0x21, 0x01];

    /// <summary>
    /// GS ! 0: normal size.
    /// </summary>
    public static byte[] ZoomCancel() => [0x1D, 0x21, 0];

    public static byte[] SelectFontA() => [0x1B, 0x4D, 0];

    public static byte[] SelectFontB() => [0x1B, 0x4D, 1];

    public static byte[] SelectFontC() => [0x1B, 0x4D, 2];

    /// <summary>
    /// GS V 65 0: feed to the cutter and cut fully.
    /// </summary>
    public static byte[] FeedPaperCutAll() => [0x1D, 0x56, 65, 0];

    /// <summary>
    /// GS V 66 0: feed to the cutter and cut partially.
    /// </summary>
    public static byte[] FeedPaperCutPartial() => [0x1D, 0x56, 66, 0];

    private static int Cols(string? s) => (s ?? "").ToGbk().Length;

    private static string Spaces(int n) => new(' ', Math.Max(n, 0));

    private static string Repeat(string s, int n) => string.Concat(Enumerable.Repeat(s, Math.Max(n, 0)));
}
