/*
 * Checks the bytes produced for order receipts, kitchen slips and shift-handover reports by
 * decoding them as GBK text. Content builds the shared order, and Print sends it through
 * PrintFactory to a loopback listener, collecting each connection as one slip. The tests check the
 * text, the row widths counted in GBK bytes, and the trailing cut command. The handover test calls
 * GetBytes directly, with no network.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using FenroRix.Altetro.Common;
using Xunit;

namespace FenroRix.Tests;

public class PrintTests
{
    /// <summary>
    /// Code page 936 is taken straight from the provider, so no encoding registration is needed;
    /// one Chinese character is two bytes and one ASCII character is one, which is how row widths
    /// are counted.
    /// </summary>
    static readonly Encoding Gbk = CodePagesEncodingProvider.Instance.GetEncoding(936)!;
    /// <summary>
    /// These are new on each run; the kitchen tests assign these two goods to the printer.
    /// </summary>
    static readonly Guid Rice = Guid.NewGuid(), Pork = Guid.NewGuid();
    /// <summary>
    /// The full-cut command is decoded as text so that slips can be checked with EndsWith.
    /// </summary>
    static readonly string CutAll = Gbk.GetString(PrintCmd.FeedPaperCutAll());

    /// <summary>An order without its optional Info.</summary>
    static PrintContentDto<StoreOrderDto> Content() => new()
    {
        Title = "测试门店", DeskName = "A1", StaffName = "小王", Mode = PrintMode.Payment,
        Content = new StoreOrderDto
        {
            DayNo = 7, CreatedTime = DateTimeOffset.Now, StaffName = "小王", DeskName = "A1",
            OriginalCost = 41, ReceiveCost = 36, MealCost = 5,
            Payments = [new() { PaymentName = "微信", Cost = 36 }],
            Goods =
            [
                new() { GoodId = Rice, Name = "米饭", Quantity = 2, Price = 3, ActualCost = 3 },
                new() { GoodId = Pork, Name = "红烧肉", Quantity = 1, Price = 35, ActualCost = 35 }
            ]
        }
    };

    /// <summary>
    /// Prints through PrintFactory to a TcpListener on 127.0.0.1 and returns each connection (one slip) as GBK text.
    /// </summary>
    static List<string> Print(PrinterDto printer, PrintContentDto<StoreOrderDto> content)
    {
        // Port 0 lets the system choose a free port, which is read back below.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            // This changes the caller's printer so that the factory connects to this listener.
            printer.Ip = "127.0.0.1";
            printer.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            PrintFactory.Create<StoreOrderDto, StoreOrderGoodDto>(printer, content)!.Print();
            var slips = new List<string>();
            // Each pass waits up to 200 ms (200_000 microseconds) for a pending connection, and
            // the loop ends at the first wait in which none arrives.
            while (listener.Server.Poll(200_000, SelectMode.SelectRead))
            {
                using var client = listener.AcceptTcpClient();
                using var ms = new MemoryStream();
                // CopyTo returns only when the sender closes the connection, so one connection
                // holds one whole slip.
                client.GetStream().CopyTo(ms);
                slips.Add(Gbk.GetString(ms.ToArray()));
            }
            return slips;
        }
        finally
        {
            // Runs even when printing throws, so the port is always released.
            listener.Stop();
        }
    }

    [Fact]
    public void Receipt_HasOrderGoodsAndTotals_PaddedToWidth_EndsWithFullCut()
    {
        // A front printer must send exactly one slip.
        var slip = Assert.Single(Print(new PrinterDto { Type = PrinterType.Front, Format = PrinterFormat.M80 }, Content()));
        var center = Gbk.GetString(PrintCmd.AlignCenter());

        Assert.StartsWith(center, slip);
        foreach (var text in new[] { "当日流水：0007", "测试门店", "餐台：A1", "收银员：小王", "付款方式：", "微信", "￥41", "￥36" })
            Assert.Contains(text, slip);
        Assert.Contains(center + "谢谢您的惠顾", slip);
        Assert.EndsWith(CutAll, slip);
        // Goods print at double size, so their rows take half of the 48 columns.
        var rice = Regex.Match(slip, "米饭[^\n]*").Value;
        // The amount is quantity times price, 2 × 3 = 6, right-aligned; the row's 24 bytes are
        // "米饭" (4), then padding, then "*2   6".
        Assert.EndsWith("*2   6", rice);
        Assert.Equal(24, Gbk.GetByteCount(rice));
        Assert.EndsWith("*1  35", Regex.Match(slip, "红烧肉[^\n]*").Value);
        var fee = Regex.Match(slip, "服务费：[^\n]*").Value;
        Assert.EndsWith("￥5", fee);
        // The fee row is normal size and fills all 48 bytes.
        Assert.Equal(48, Gbk.GetByteCount(fee));
    }

    /// <summary>
    /// A '|' separates slips and a ',' separates goods on one slip. Part prints one slip per unit,
    /// so a rice quantity of 2 gives two "*1米饭" slips.
    /// </summary>
    [Theory]
    [InlineData(PrinterMode.Good, "*2米饭|*1红烧肉")]
    [InlineData(PrinterMode.Order, "米饭*2,红烧肉*1,可乐*1")]
    [InlineData(PrinterMode.Part, "*1米饭|*1米饭|*1红烧肉")]
    public void Kitchen_ModeDecidesSlipsAndGoods(PrinterMode mode, string expected)
    {
        var content = Content();
        // Not assigned to this printer: only the Order slip, a whole-order list, shows it.
        content.Content.Goods.Add(new() { GoodId = Guid.NewGuid(), Name = "可乐", Quantity = 1, Price = 5, ActualCost = 5 });
        var printer = new PrinterDto
        {
            Type = PrinterType.Behind, Mode = mode, Format = PrinterFormat.M80,
            Info = new PrinterInfo { GoodIds = [Rice.ToString(), Pork.ToString()] }
        };

        var slips = Print(printer, content);

        var want = expected.Split('|');
        Assert.Equal(want.Length, slips.Count);
        for (var i = 0; i < slips.Count; i++)
        {
            Assert.EndsWith(CutAll, slips[i]);
            Assert.Contains("餐桌：A1", slips[i]);
            // Spaces are removed so that column padding does not affect the substring checks.
            var flat = slips[i].Replace(" ", "");
            var goods = want[i].Split(',');
            foreach (var good in goods) Assert.Contains(good, flat);
            // The count confirms that no good appears beyond the expected ones.
            Assert.Equal(goods.Length, new[] { "米饭", "红烧肉", "可乐" }.Count(flat.Contains));
        }
    }

    [Theory]
    [InlineData(48)]
    [InlineData(32)]
    public void SwitchJob_HandoverFieldsPaddedToWidth_EndsWithPartialCut(int width)
    {
        var dto = new SwitchJobDto
        {
            StoreName = "测试门店", StartTime = "2024-01-01 08:00", EndTime = "2024-01-01 20:00", StaffName = "小王",
            OriginalCost = 120.5, ReceiveCost = 100, PreferentialCost = 20.5, OrderCount = 6, PeopleNumber = 9,
            Payments = [new() { Name = "微信", Count = 4, Amount = 80 }, new() { Name = "现金", Count = 2, Amount = 20 }],
            StallRecords = []
        };

        var text = Gbk.GetString(dto.GetBytes(width));

        foreach (var field in new[] { "交班报表", "门店：测试门店", "开始时间：2024-01-01 08:00", "结束时间：2024-01-01 20:00", "收银员：小王" })
            Assert.Contains(field, text);
        Assert.Contains(new string('-', width) + "\n", text);
        foreach (var (label, value) in new[] { ("营业额：", "120.5"), ("销售净额：", "100"), ("订单数：", "6"), ("消费人数：", "9"), ("优惠金额：", "20.5") })
        {
            var row = Regex.Match(text, label + "[^\n]*").Value;
            Assert.EndsWith(value, row);
            // At width 32, "营业额：" is 8 bytes and "120.5" is 5, so the row needs 19 spaces of
            // padding.
            Assert.Equal(width, Gbk.GetByteCount(row));
        }
        // Payment rows follow one another without a line feed, so each must fill the width exactly.
        var payments = Regex.Match(text, "微信[^\x1D]*").Value;
        Assert.Equal(2 * width, Gbk.GetByteCount(payments));
        // Both rows have the same byte width and the same characters per part, so half the string
        // length is exactly the first row.
        Assert.EndsWith("80", payments[..(payments.Length / 2)]);
        Assert.EndsWith(Gbk.GetString(PrintCmd.FeedPaperCutPartial()), text);
    }
}
