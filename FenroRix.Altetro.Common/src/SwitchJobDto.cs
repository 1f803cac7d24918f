/*
 * Holds shift handover report figures and renders them as one byte array for a receipt printer.
 * GetBytes fills a list of PrintCmd command buffers and GBK-encoded text in print order: title,
 * store and time header, bold totals, payment table, an optional stall table, then feed and
 * partial cut. It then concatenates them with SelectMany. The len argument is the width passed to
 * every separator and column layout call, 48 by default.
 */
using System.Linq;

namespace FenroRix.Altetro.Common;

/// <summary>
/// 交班统计表
/// </summary>
public class SwitchJobDto
{
    /// <summary>
    /// 门店名称
    /// </summary>
    public string StoreName { get; set; }

    /// <summary>
    /// 开始时间
    /// </summary>
    public string StartTime { get; set; }

    /// <summary>
    /// 结束时间
    /// </summary>
    public string EndTime { get; set; }

    /// <summary>
    /// 职员姓名
    /// </summary>
    public string StaffName { get; set; }

    /// <summary>
    /// 原价
    /// </summary>
    public double OriginalCost { get; set; }

    /// <summary>
    /// 实收
    /// </summary>
    public double ReceiveCost { get; set; }

    /// <summary>
    /// 优惠
    /// </summary>
    public double PreferentialCost { get; set; }

    /// <summary>
    /// 订单数
    /// </summary>
    public double OrderCount { get; set; }

    /// <summary>
    /// 消费人数
    /// </summary>
    public int PeopleNumber { get; set; }

    /// <summary>
    /// 支付记录
    /// </summary>
    public List<PaymentRecordDto> Payments { get; set; }

    /// <summary>
    /// 摊位记录
    /// </summary>
    public List<StallRecordDto> StallRecords { get; set; }

    /// <summary>
    /// 收银人员
    /// </summary>
    public string? CachierName { get; set; }

    public byte[] GetBytes(int len = 48)
    {
        // Buffers go out in list order, so each size, alignment, bold or zoom command sits before
        // the text it should affect.
        var buffers = new List<byte[]>
        {
            PrintCmd.FontSizeSetBig(3),
            PrintCmd.AlignCenter(),
            PrintCmd.BoldOn(),
            "交班报表".ToGbk(),
            PrintCmd.NextLine(),

            PrintCmd.FontSizeSetBig(1),
            PrintCmd.AlignLeft(),
            PrintCmd.BoldOff(),
            PrintCmd.SplitLine("-", len),
            PrintCmd.NextLine(),

            $"门店：{StoreName}".ToGbk(),
            PrintCmd.NextLine(),
            $"开始时间：{StartTime}".ToGbk(),
            PrintCmd.NextLine(),
            $"结束时间：{EndTime}".ToGbk(),
            PrintCmd.NextLine(),
            $"收银员：{StaffName}".ToGbk(),
            PrintCmd.NextLine(),
            PrintCmd.SplitLine("-", len),

            PrintCmd.LongitudinalDouble(),
            PrintCmd.BoldOn(),
            PrintCmd.PrintLineLeftRight("营业额：", OriginalCost.ToString(), len),
            PrintCmd.NextLine(),
            PrintCmd.PrintLineLeftRight("销售净额：", ReceiveCost.ToString(), len),
            PrintCmd.NextLine(),
            PrintCmd.PrintLineLeftRight("订单数：", OrderCount.ToString(), len),
            PrintCmd.NextLine(),
            PrintCmd.PrintLineLeftRight("消费人数：", PeopleNumber.ToString(), len),
            PrintCmd.NextLine(),
            PrintCmd.PrintLineLeftRight("优惠金额：", PreferentialCost.ToString(), len),
            PrintCmd.NextLine(),
            PrintCmd.BoldOff(),
            PrintCmd.ZoomCancel(),
            PrintCmd.SplitLine("-", len),

            PrintCmd.PrintLineLeftMidRight("名称", "笔数", "金额", len),
            PrintCmd.NextLine(),
            PrintCmd.LongitudinalDouble(),
        };
        
        // Payments must be non-null; each payment adds one row of name, count and amount, with the
        // numbers turned to text by string concatenation.
        Payments.ForEach(payment =>
        {
            buffers.Add(PrintCmd.PrintLineLeftMidRight(payment.Name, payment.Count+"", payment.Amount+"", len));
        });

        // Pairs with the LongitudinalDouble issued after the payment header, ending that section
        // before any stall rows.
        buffers.Add(PrintCmd.ZoomCancel());
        // StallRecords must be non-null; its header and rows print only when there is at least one
        // record, so an empty list leaves no stall section.
        if (StallRecords.Count > 0)
        {
            buffers.Add(PrintCmd.NextLine(2));
            buffers.Add(PrintCmd.PrintLineLeftMidRight("名称", "产出金额", "实际金额", len));
            buffers.Add(PrintCmd.LongitudinalDouble());
            StallRecords.ForEach(stall =>
            {
                buffers.Add(PrintCmd.PrintLineLeftMidRight(stall.Name, stall.Amount+"", stall.ActualAmount+"", len));
            });
            buffers.Add(PrintCmd.ZoomCancel());
        }

        // The trailing feed and partial cut close the receipt; SelectMany then joins every buffer,
        // in order, into a single array.
        buffers.Add(PrintCmd.NextLine(3));
        buffers.Add(PrintCmd.FeedPaperCutPartial());
        return buffers.SelectMany(a => a)
            .ToArray();
    }
}
