/*
 * Drives the desk's event handling end to end and then checks the rules behind it. Each test
 * publishes through the RabbitMQ clients (MQClients) or the Redis buses (RedisBus), or calls an
 * AppBus or PrinterBus handler directly through a context built by On. It then observes three
 * things: the desk's rebroadcasts on its Redis pub/sub channels (Heard), the stored StoreOrder and
 * WriteFailOrder rows (Row, Data, Fails), and the bytes that reach fake TCP printers (Printer).
 * Most tests call host.Bind first so the bound store and its context are in place. The "desk"
 * collection shares one DeskHost, so these tests run one at a time against the same database,
 * Redis and global context.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Application;
using FenroRix.BrideTro.Application.Tasks;
using FenroRix.BrideTro.Core;
using Furion.DatabaseAccessor;
using Furion.EventBus;
using Mapster;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using RabbitMQ.Client;
using StackExchange.Redis;
using Xunit;
using static FenroRix.Altetro.Common.StoreOrderStatus;
using G = FenroRix.Altetro.Common.StoreOrderGoodStatus;

namespace FenroRix.Tests;

/// <summary>The cloud and cashier events through the real RabbitMQ and Redis channels, then the rules behind them.</summary>
[Collection("desk")]
public class EventJobTests(DeskHost host)
{
    /// <summary>
    /// Code page 936 is not built into .NET, so it is taken from CodePagesEncodingProvider; every
    /// printer slip is decoded with it.
    /// </summary>
    static readonly Encoding Gbk = CodePagesEncodingProvider.Instance.GetEncoding(936)!;
    /// <summary>
    /// Opened once, when the class is first used, and shared by every call to Heard.
    /// </summary>
    static readonly ConnectionMultiplexer Redis = ConnectionMultiplexer.Connect("127.0.0.1:6379");
    // Goods of the stand-in's context; the TagPrint dictionary lists Chicken only.
    static readonly Guid Chicken = Guid.Parse("5d2f6a10-0000-4000-8000-000000000101"), Rice = Guid.Parse("5d2f6a10-0000-4000-8000-000000000102");
    /// <summary>
    /// Every order built by Order carries this desk id; PrinterSelection matches it against a
    /// printer's DeskIds.
    /// </summary>
    static readonly Guid Desk = Guid.Parse("5d2f6a10-0000-4000-8000-000000000201");

    [Fact]
    public async Task StoreChange_RefetchesSavesAndBroadcasts()
    {
        await host.Bind();
        // Blanking the stored context to "{}" means the "admin" found afterwards can only come
        // from a refetch triggered by the event.
        await host.Use<IRepository<AppSetting>>(async r => { (await r.FirstOrDefaultAsync(a => a.Type == ClientSettingType.DataContext))!.Data = "{}"; await r.SaveNowAsync(); });
        await Heard("StoreInfoChangeEvent", "S001", () => MQClients.StoreInfo.Publish(DeskHost.StoreId));
        Assert.Contains("admin", (await host.Settings(ClientSettingType.DataContext)).Single().Data);
    }

    [Fact]
    public async Task CloudChangeThenSubmit_MergedBroadcastAndAlerted()
    {
        await host.Bind();
        // With DeviceType Cashier the desk alerts cashiers, which is what makes the later
        // NotifyCashierEvent carry VoiceNotify.
        await host.PostJson("api/client/voice", new { DeviceType = "Cashier", Cashiers = Array.Empty<object>() });
        var dto = Order(Ordering, Good(Chicken, G.Ordering));
        var echo = await Heard("OrderChangeEvent", dto.Id.ToString()!, () => MQClients.OrderInfo.Publish(dto));
        // The rebroadcast carries this desk's ClientId, which is how other handlers can recognise
        // their own echo.
        Assert.Contains(GlobalData.ClientId.ToString(), echo);

        dto.OrderStatus = Eating;
        dto.DayNo = 99;
        dto.Goods!.Add(Good(Rice, G.Ordering));
        Assert.Contains("VoiceNotify", await Heard("NotifyCashierEvent", dto.Id.ToString()!, () => MQClients.OrderSubmit.Publish(dto)));
        var data = await Data(dto.Id);
        // The cloud sent DayNo 99, yet the stored 5 survives, so the local day number wins; both
        // goods, one of them new, end Ordered after the submit.
        Assert.Equal((Eating, 5), (data.OrderStatus, data.DayNo));
        Assert.Equal([G.Ordered, G.Ordered], data.Goods!.Select(a => a.Status));
    }

    [Fact]
    public async Task Payment_MarksPaidAndLaterChangesLeaveIt()
    {
        await host.Bind();
        var dto = Order(Eating, Good(Chicken, G.Ordered));
        await Seed(dto);
        dto.PayTime = DateTimeOffset.Now;
        await Heard("PaySuccessEvent", dto.Id.ToString()!, () => MQClients.OrderPaysuccess.Publish(dto));
        var row = (await Row(dto.Id))!;
        // PayTimeStamp must equal the published PayTime converted by ToTimeStamp, and the status
        // becomes Settled.
        Assert.Equal((Settled, dto.PayTime.Value.ToTimeStamp()), (row.OrderStatus, row.PayTimeStamp));

        dto.DayNo = 77;
        await Bus<AppBus>().ServiceOrderChange(On(EventBusType.ServiceOrderChange, dto));
        // A later cloud change with DayNo 77 leaves Data unchanged, so a paid order is no longer
        // overwritten by order changes.
        Assert.Equal(row.Data, (await Row(dto.Id))!.Data);

        // A payment for an order this desk never saved still reaches the cashiers.
        var unsaved = Order(Eating);
        await Heard("PaySuccessEvent", unsaved.Id.ToString()!, () => MQClients.OrderPaysuccess.Publish(unsaved));
    }

    [Fact]
    public async Task CashierChange_UploadedOrRecordedThenRetried()
    {
        await host.Bind();
        var ok = Order(Eating, Good(Chicken, G.Ordered));
        var bad = Order(Eating, Good(Chicken, G.Ordered));
        // A foreign StoreId makes the cloud reject this order's upload while the desk still stores
        // it.
        bad.StoreId = Guid.NewGuid();
        RedisBus.OrderInfo.Publish(ok);
        RedisBus.OrderInfo.Publish(bad);
        // Polls until the good order is uploaded and the bad one at least has a row.
        await Until(async () => await Row(ok.Id) is { Uploaded: true } && await Row(bad.Id) != null);
        using var cloud = new HttpClient();
        Assert.Contains(ok.Id.ToString()!, await cloud.GetStringAsync($"http://127.0.0.1:5401/api/client/orders/{DeskHost.StoreId}"));
        // The rejected order stays stored with Uploaded false and exactly one write-fail record.
        Assert.Equal((false, 1), ((await Row(bad.Id))!.Uploaded, await Fails(bad.Id)));

        // Once the cloud accepts the order, the retry uploads it and drops the record; an older
        // record whose order is gone is dropped too and holds nothing up.
        bad.StoreId = DeskHost.StoreId;
        // Rewrites only the stored Data JSON, which is what the retry reads, so the next upload
        // carries the bound store.
        await host.Use<IRepository<StoreOrder>>(async r => { (await r.FirstOrDefaultAsync(a => a.Id == bad.Id))!.Data = bad.ToJson(); await r.SaveNowAsync(); });
        // CreatedTimeStamp 0 makes this the oldest record; its OrderId matches no stored order.
        var gone = new WriteFailOrder { Id = Guid.NewGuid(), OrderId = Guid.NewGuid(), CreatedTimeStamp = 0 };
        await host.Use<IRepository<WriteFailOrder>>(r => r.InsertNowAsync(gone));
        var task = new OrderUploadTask();
        await task.StartAsync(default);
        // Passes only when the retried order is uploaded and both fail records, the real one and
        // the orphan, are deleted.
        await Until(async () => await Row(bad.Id) is { Uploaded: true } && await Fails(bad.Id) + await Fails(gone.OrderId) == 0);
        await task.StopAsync(default);
    }

    [Fact]
    public async Task OrderClear_RemovesOnlyOldUploadedFinished()
    {
        // Four orders test each condition on its own: old, uploaded and finished is removed, while
        // old but still Eating, old but not uploaded, and only six days old are all kept.
        var old = DateTimeOffset.Now.AddDays(-8);
        StoreOrderDto At(DateTimeOffset time, StoreOrderStatus status) { var o = Order(status); o.CreatedTime = time; return o; }
        StoreOrderDto[] orders = [At(old, Settled), At(old, Eating), At(old, Settled), At(old.AddDays(2), Settled)];
        await Seed(orders[0], true);
        await Seed(orders[1], true);
        await Seed(orders[2]);
        await Seed(orders[3], true);

        var task = new OrderClearTask();
        await task.StartAsync(default);
        // ExecuteTask completes when this run of the task ends, so the rows are checked only after
        // the clean-up pass.
        await task.ExecuteTask!;
        var kept = await Task.WhenAll(orders.Select(async a => await Row(a.Id) != null));
        // The cut-off lies somewhere between six and eight days back; only the first order meets
        // every condition.
        Assert.Equal([false, true, true, true], kept);
    }

    [Fact]
    public async Task PrinterTestAndOrderPrint_ReachPrintersAndTagNotice()
    {
        using Printer front = new("front"), good = new("good"), order = new("order"), part = new("part");
        var printers = await UsePrinters(P(front, PrinterType.Front), P(good, PrinterType.Behind, PrinterMode.Good),
            P(order, PrinterType.Behind), P(part, PrinterType.Behind, PrinterMode.Part));
        // The test print targets printers[0], the front printer, by its id.
        MQClients.PrintTest.Publish(new PrintContentDto<string> { StoreId = DeskHost.StoreId, Id = printers[0].Id, Content = "hello" });
        Assert.Contains("内容: hello", Assert.Single(front.Slips()));

        var dto = Order(Eating, Good(Chicken, G.Ordered), Good(Rice, G.Ordered));
        // The TagPrint notice leaves Rice out because only Chicken is listed for tag printing.
        var tag = await Heard("TagPrint", dto.Id.ToString()!, () => RedisBus.PrintOrder.Publish(Content(dto, PrintMethod.All, null)));
        Assert.DoesNotContain(Rice.ToString(), tag);
        Assert.Contains("门店小票", Assert.Single(front.Slips()));
        // The Good-mode printer prints one slip per good, so two goods give two slips; the
        // Order-mode printer prints one slip for the whole order.
        Assert.Equal(2, good.Slips().Count);
        Assert.Single(order.Slips());
        Assert.NotEmpty(part.Slips());
    }

    [Fact]
    public async Task HandoverAndStoreOrderPrint_OnCashierReceiptPrinter()
    {
        using Printer front = new("front"), other = new("other"), kitchen = new("kitchen");
        // The two front printers differ only in cashier name, which decides where cashier-bound
        // slips go.
        await UsePrinters(P(front, PrinterType.Front, cashier: "收银台"), P(other, PrinterType.Front, cashier: "二号台"), P(kitchen, PrinterType.Behind));
        RedisBus.PrintSwitch.Publish(Handover());
        // The handover names the first cashier, so only the matching front printer prints it.
        Assert.Contains("交班报表", Assert.Single(front.Slips()));

        var dto = Order(Settled, Good(Chicken, G.Ordered));
        await Seed(dto);
        MQClients.PrintStoreOrder.Publish(new PrintStoreOrderDto { OrderId = dto.Id!.Value, CashierName = "收银台" });
        Assert.Contains("补打", Assert.Single(front.Slips()));
        // Slips(500) waits half a second for the other front printer; the kitchen printer is only
        // polled once, because its slip would already have arrived.
        Assert.Empty(other.Slips(500));
        Assert.Empty(kitchen.Slips(0));
    }

    [Fact]
    public async Task PrinterDown_OrderRecordedAndHandoverRetried()
    {
        int port;
        // Disposing the listener frees the port, leaving an address where no printer answers.
        using (var gone = new Printer("gone")) port = gone.Port;
        await UsePrinters(new PrinterDto { Id = Guid.NewGuid(), Name = "down", Ip = "127.0.0.1", Port = port, Type = PrinterType.Front, Scope = PrinterScope.In, Format = PrinterFormat.M80, Info = new() { DeskIds = [], CachierName = "" } });
        // The Redis fail list can hold entries from other tests, so entries are filtered by this
        // printer's port.
        string[] Records() => RedisClient.Database.ListRange("altetro:PrintFailKey").Select(a => a.ToString()).Where(a => a.Contains($"\"Port\":{port},")).ToArray();

        await Bus<PrinterBus>().PrintOrder(On(EventBusType.PrintOrder, Content(Order(Eating, Good(Chicken, G.Ordered)), PrintMethod.Reception, null)));
        // A failed order print is recorded in Redis with type StoreOrder instead of being retried
        // straight away.
        Assert.Contains("\"Type\":\"StoreOrder\"", Assert.Single(Records()));

        // The printer comes back within the two seconds before the handover's one retry.
        RedisBus.PrintSwitch.Publish(Handover());
        // The listener reopens after 800 ms, within the retry delay noted above, so the handover's
        // retry reaches it.
        await Task.Delay(800);
        using var back = new Printer("back", port);
        Assert.Contains("交班报表", Assert.Single(back.Slips()));
        // Still one record: the handover that succeeded on retry adds none.
        Assert.Single(Records());
    }

    [Fact]
    public async Task StartUp_FetchesContextAndMergesCloudOrders()
    {
        // The hosted clean-up (10 s after start) would remove the old paid order.
        await host.Factory.Services.GetServices<IHostedService>().OfType<OrderClearTask>().Single().ExecuteTask!;
        await host.Bind();
        // Blanking the stored context means the "admin" found later proves the start-up refetched
        // it.
        await host.Use<IRepository<AppSetting>>(async r => { (await r.FirstOrDefaultAsync(a => a.Type == ClientSettingType.DataContext))!.Data = "{}"; await r.SaveNowAsync(); });
        var cloud = await RequestHelper.GetOrdersAsync(DeskHost.StoreId);
        var (paid, open) = (cloud.Single(a => a.Code == "202501010001"), cloud.Single(a => a.Code == "202501010002"));
        // Removes any local copies of the two cloud orders so the start-up has to handle one
        // missing order and one partial order.
        await host.Use<IRepository<StoreOrder>>(async r => await r.DeleteNowAsync(await r.Where(a => a.Id == paid.Id || a.Id == open.Id).ToListAsync()));
        // The seeded copy of the open order lacks its second good, which the merge must restore.
        open.Goods!.RemoveAt(1);
        await Seed(open);

        var task = new StartUpTask();
        await task.StartAsync(default);
        await task.ExecuteTask!;
        var row = (await Row(paid.Id))!;
        // The missing paid order is inserted as already uploaded, with its CreatedTimeStamp
        // derived from the cloud's CreatedTime.
        Assert.Equal((true, paid.CreatedTime!.Value.ToTimeStamp()), (row.Uploaded, row.CreatedTimeStamp));
        Assert.Equal(2, (await Data(open.Id)).Goods!.Count);
        Assert.Contains("admin", (await host.Settings(ClientSettingType.DataContext)).Single().Data);

        // A saved store number that is no Guid is logged, and the start-up still ends.
        await host.Use<IRepository<AppSetting>>(async r => { (await r.FirstOrDefaultAsync(a => a.Type == ClientSettingType.StoreId))!.Data = DeskHost.StoreCode; await r.SaveNowAsync(); });
        task = new StartUpTask();
        await task.StartAsync(default);
        await task.ExecuteTask!;
        // Rebinds so the StoreId setting is valid again for later tests.
        await host.Bind();
    }

    [Fact]
    public async Task ConfirmAndFinish_HandedToCashiers()
    {
        var id = Guid.NewGuid();
        await Heard("ConfirmOrderEvent", id.ToString(), () => MQClients.ConfirmOrder.Publish(id));
        await Heard("FinishOrderEvent", id.ToString(), () => MQClients.FinishOrder.Publish(id));
    }

    [Fact]
    public async Task Play_ForwardedToCashiersWhenTheyAlert()
    {
        await host.PostJson("api/client/voice", new { DeviceType = "Cashier", Cashiers = Array.Empty<object>() });
        // Heard takes a synchronous Action, so the GET is waited on inside it; the message must
        // contain VoiceNotify.
        await Heard("NotifyCashierEvent", "VoiceNotify", () => host.Client.GetAsync("api/client/play").Wait());
    }

    [Fact]
    public async Task TestC_PublishesOnStoreInfoExchange()
    {
        using var connection = new ConnectionFactory { HostName = "127.0.0.1" }.CreateConnection();
        using var channel = connection.CreateModel();
        // A server-named queue bound with an empty routing key receives what the endpoint
        // publishes on storeInfo.exchange.
        var queue = channel.QueueDeclare().QueueName;
        channel.QueueBind(queue, "storeInfo.exchange", "");
        await host.Client.GetAsync("api/test/c");
        BasicGetResult? got = null;
        // BasicGet with autoAck is polled until a message arrives or Until times out.
        await Until(() => Task.FromResult((got = channel.BasicGet(queue, true)) != null));
        // The body is UTF-8 JSON of a Guid that must not be empty.
        Assert.NotEqual(Guid.Empty, Encoding.UTF8.GetString(got!.Body.Span).ToObject<Guid>());
    }

    [Fact]
    public async Task LiteQueue_BatchStopsAtLimitAndHandlerFaultsLogged()
    {
        var queue = new MQLiteClient<int>("desk.tests.lite");
        var got = new List<int>();
        Task Take(int a) { got.Add(a); return Task.CompletedTask; }
        // The queue name persists across runs, so a first batch drains anything left over before
        // counting.
        await queue.BatchConsume(Take);
        got.Clear();
        foreach (var a in new[] { 1, 2, 3 }) queue.Publish(a);
        await queue.BatchConsume(Take, 2);
        // A limit of 2 takes the first two of the three messages, in order; the next unlimited
        // batch takes only the remaining 3.
        Assert.Equal([1, 2], got);
        await queue.BatchConsume(Take);
        Assert.Equal([1, 2, 3], got);

        var fault = $"fault {Guid.NewGuid()}";
        var log = $"logs/{DateTimeOffset.Now:yyyy-MM-dd}_err.log";
        // A handler that faults does not surface here; the test only finds the exception message
        // in the day's error log.
        queue.Subscribe(1, _ => Task.FromException(new Exception(fault)));
        queue.Publish(4);
        await Until(() => Task.FromResult(File.Exists(log) && File.ReadAllText(log).Contains(fault)));
    }

    [Theory]
    [InlineData(Eating, Ordering, Eating)]
    [InlineData(Ordering, Submit, Submit)]
    [InlineData(Eating, UnSettled, UnSettled)]
    [InlineData(UnSettled, Eating, UnSettled)]
    [InlineData(Ordering, Eating, Eating)]
    public async Task StatusMerge_LocalProgressWins(StoreOrderStatus local, StoreOrderStatus cloud, StoreOrderStatus merged)
    {
        await host.Bind();
        var dto = Order(local);
        await Seed(dto);
        dto.OrderStatus = cloud;
        await Bus<AppBus>().ServiceOrderChange(On(EventBusType.ServiceOrderChange, dto));
        // The merge keeps whichever status is further along in these cases: an Eating copy ignores
        // a cloud Ordering, while a cloud Submit or UnSettled replaces an earlier local state, and
        // a local UnSettled survives a cloud Eating.
        Assert.Equal(merged, (await Data(dto.Id)).OrderStatus);
    }

    [Fact]
    public async Task GoodsMerge_KeepsLocalProgressAndSettlesPending()
    {
        await host.Bind();
        StoreOrderGoodDto served = Good(Chicken, G.Ordered), pending = Good(Rice, G.Ordering), added = Good(Rice, G.Added), dropped = Good(Rice, G.Ordering);
        var local = Order(Eating, served, pending, added, dropped);
        local.StaffName = "小李";
        await Seed(local);

        var cloud = Order(Eating, Good(Chicken, G.Ordering), Good(Rice, G.Ordering), Good(Chicken, G.Canceling));
        (cloud.Id, cloud.DayNo, cloud.StaffName, cloud.DeleteGoodIds) = (local.Id, 9, "云端", new List<Guid> { dropped.Id!.Value });
        (cloud.Goods![0].Id, cloud.Goods[0].Quantity, cloud.Goods[1].Id, cloud.Goods[1].Quantity) = (served.Id, 5, pending.Id, 3);
        await Bus<AppBus>().ServiceOrderChange(On(EventBusType.ServiceOrderChange, cloud));

        var data = await Data(local.Id);
        // The stored DayNo 5 and the local staff name win over the cloud's values.
        Assert.Equal((5, "小李"), (data.DayNo, data.StaffName));
        // The merged goods show each rule: served keeps its local quantity 1, pending takes the
        // cloud quantity 3 and becomes Ordered, the cloud's Canceling good is appended as
        // Returned, the local Added good follows last, and the deleted good is gone.
        Assert.Equal([(served.Id, 1, G.Ordered), (pending.Id, 3, G.Ordered), (cloud.Goods[2].Id, 1, G.Returned), (added.Id, 1, G.Added)],
            data.Goods!.Select(a => (a.Id, a.Quantity, a.Status)));

        // A stored copy without goods takes the cloud's.
        var bare = Order(Eating);
        bare.Goods = null;
        await Seed(bare);
        bare.Goods = [Good(Chicken, G.Ordered)];
        await Bus<AppBus>().ServiceOrderChange(On(EventBusType.ServiceOrderChange, bare));
        Assert.Single((await Data(bare.Id)).Goods!);

        // A Used order keeps its local goods: Handling stays, a pending item the incoming copy lacks goes, a new one is added.
        StoreOrderGoodDto handling = Good(Chicken, G.Handling), kept = Good(Rice, G.Ordered), left = Good(Rice, G.Ordering), fresh = Good(Rice, G.Ordering);
        // Adapt keeps the dto as JSON in Data, which HandleLocalDto rewrites in place.
        var row = Order(Eating, handling, kept, left).Adapt<StoreOrder>();
        var incoming = Order(Submit, Good(Chicken, G.Ordering), fresh);
        incoming.Goods![0].Id = handling.Id;
        AppBus.HandleLocalDto(row, incoming);
        // The merged goods come out in this order: the Handling good keeps its status despite the
        // incoming Ordering, the Ordered good stays, the pending good the incoming copy lacks is
        // gone, and the new one is appended.
        Assert.Equal([(handling.Id, G.Handling), (kept.Id, G.Ordered), (fresh.Id, G.Ordering)], row.Data.ToObject<StoreOrderDto>().Goods!.Select(a => (a.Id, a.Status)));
    }

    [Fact]
    public async Task Guards_DropOtherStoresAndOwnEcho()
    {
        await host.Bind();
        var foreign = Order(Eating);
        foreign.StoreId = Guid.NewGuid();
        await Bus<AppBus>().ServiceOrderChange(On(EventBusType.ServiceOrderChange, foreign));
        await Bus<AppBus>().PaySuccess(On(EventBusType.PaySuccess, foreign));
        var echo = Order(Eating);
        // PublishId equal to this desk's ClientId marks the order as the desk's own echo.
        echo.PublishId = GlobalData.ClientId;
        await Bus<AppBus>().OrderInfoChange(On(EventBusType.OrderInfoChange, echo));
        // No row for either order shows that each guard dropped its event before anything was
        // saved.
        Assert.Equal((null, null), (await Row(foreign.Id), await Row(echo.Id)));
    }

    [Fact]
    public async Task PrinterSelection_ScopeDeskMethodAndCashier()
    {
        using Printer all = new("all"), outOnly = new("outOnly"), stopped = new("stopped"), otherDesk = new("otherDesk"), desk = new("desk"),
            otherCashier = new("otherCashier"), kitchen = new("kitchen"), kitchenOther = new("kitchenOther");
        Printer[] list = [all, outOnly, stopped, otherDesk, desk, otherCashier, kitchen, kitchenOther];
        // Every printer takes both goods, so only type, scope, status, desk list and cashier
        // decide which printers print.
        await UsePrinters(P(all, PrinterType.Front), P(outOnly, PrinterType.Front, scope: PrinterScope.Out), P(stopped, PrinterType.Front, status: PrinterStatus.Stop),
            P(otherDesk, PrinterType.Front, desks: [Guid.NewGuid().ToString()]), P(desk, PrinterType.Front, cashier: "收银台", desks: [Desk.ToString()]),
            P(otherCashier, PrinterType.Front, cashier: "二号台"), P(kitchen, PrinterType.Behind), P(kitchenOther, PrinterType.Behind, cashier: "二号台"));
        async Task<string[]> Printed(PrintMethod method, string? cashier)
        {
            await Bus<PrinterBus>().PrintOrder(On(EventBusType.PrintOrder, Content(Order(Eating, Good(Chicken, G.Ordered)), method, cashier)));
            // Slips(0) also drains each listener, so every call to Printed counts only its own
            // print.
            return list.Where(a => a.Slips(0).Count > 0).Select(a => a.Name).ToArray();
        }

        // Without a cashier, the Out-only, stopped and other-desk printers are skipped, while
        // printers for any cashier print.
        Assert.Equal(["all", "desk", "otherCashier", "kitchen", "kitchenOther"], await Printed(PrintMethod.All, null));
        // The padded cashier name still matches, so the name is trimmed; the other cashier's front
        // printer is left out, while the front printer with no cashier set still prints.
        Assert.Equal(["all", "desk"], await Printed(PrintMethod.Reception, " 收银台 "));
        // Kitchen printers print regardless of the cashier name given.
        Assert.Equal(["kitchen", "kitchenOther"], await Printed(PrintMethod.Background, "收银台"));
    }

    /// <summary>A printer on 127.0.0.1: a listener on a free (or the given) port that reads each connection as one GBK slip.</summary>
    sealed class Printer(string name, int port = 0) : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; a given port lets a printer reopen at an
        /// address that was used before.
        /// </summary>
        readonly TcpListener listener = Start(port);
        public string Name => name;
        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;
        static TcpListener Start(int port) { var l = new TcpListener(IPAddress.Loopback, port); l.Start(); return l; }

        /// <summary>Waits up to wait ms for the first slip, then takes those that follow within 300 ms.</summary>
        public List<string> Slips(int wait = 10000)
        {
            var slips = new List<string>();
            // Poll takes microseconds, hence the factor of 1000; after the first slip the wait
            // drops to 300 ms.
            while (listener.Server.Poll((slips.Count == 0 ? wait : 300) * 1000, SelectMode.SelectRead))
            {
                using var client = listener.AcceptTcpClient();
                using var ms = new MemoryStream();
                // Reads until the sender closes, so each connection yields exactly one slip.
                client.GetStream().CopyTo(ms);
                slips.Add(Gbk.GetString(ms.ToArray()));
            }
            return slips;
        }

        /// <summary>
        /// Stopping the listener frees the port.
        /// </summary>
        public void Dispose() => listener.Stop();
    }

    /// <summary>
    /// Defaults give a normal front printer in Order mode for both scopes, with no cashier and no
    /// desk list.
    /// </summary>
    static PrinterDto P(Printer p, PrinterType type, PrinterMode mode = PrinterMode.Order, PrinterScope scope = PrinterScope.In | PrinterScope.Out,
        PrinterStatus status = PrinterStatus.Normal, string cashier = "", string[]? desks = null) => new()
    {
        Id = Guid.NewGuid(), Name = p.Name, Ip = "127.0.0.1", Port = p.Port, Type = type, Mode = mode, Scope = scope, Status = status, Quantity = 1,
        Format = PrinterFormat.M80, Info = new() { GoodIds = [Chicken.ToString(), Rice.ToString()], DeskIds = desks ?? [], CachierName = cashier }
    };

    /// <summary>Binds the store and swaps its printers in the desk's context.</summary>
    async Task<List<PrinterDto>> UsePrinters(params PrinterDto[] printers)
    {
        await host.Bind();
        // The JSON round trip yields a separate copy, so the new printer list is applied through
        // SetContext.
        var context = GlobalData.Context.ToJson().ToObject<ContextDataDto>();
        context.Printers = [.. printers];
        GlobalData.SetContext(context);
        return context.Printers;
    }

    static PrintContentDto<StoreOrderDto> Content(StoreOrderDto dto, PrintMethod method, string? cashier) =>
        new() { StoreId = DeskHost.StoreId, DeskName = "A1", Content = dto, Method = method, CashierName = cashier };

    static SwitchJobDto Handover() => new() { StoreName = "测试门店", StaffName = "管理员", Payments = [], StallRecords = [], CachierName = "收银台" };

    static StoreOrderDto Order(StoreOrderStatus status, params StoreOrderGoodDto[] goods) => new()
    {
        Id = Guid.NewGuid(), StoreId = DeskHost.StoreId, CreatedTime = DateTimeOffset.Now, DayNo = 5, DeskId = Desk, DeskName = "A1",
        OrderStatus = status, Info = new StoreOrderInfo(), Goods = [.. goods]
    };

    static StoreOrderGoodDto Good(Guid goodId, G status) =>
        new() { Id = Guid.NewGuid(), GoodId = goodId, Name = goodId == Chicken ? "宫保鸡丁" : "米饭", Quantity = 1, Price = 28, ActualCost = 28, Status = status };

    static EventHandlerExecutingContext On(EventBusType type, object payload) => new(new EventSource(type, payload));

    T Bus<T>() where T : notnull => ActivatorUtilities.GetServiceOrCreateInstance<T>(host.Factory.Services);

    /// <summary>Stores the order as the program does (dto.Adapt keeps the dto in Data).</summary>
    Task Seed(StoreOrderDto dto, bool uploaded = false) => host.Use<IRepository<StoreOrder>>(r =>
    {
        // Uploaded and CreatedTimeStamp are set on top of the mapping; HttpJobTests' Seed also
        // sets PayTimeStamp.
        var order = dto.Adapt<StoreOrder>();
        (order.Uploaded, order.CreatedTimeStamp) = (uploaded, order.CreatedTime.ToTimeStamp());
        return r.InsertNowAsync(order);
    });

    async Task<StoreOrder?> Row(Guid? id)
    {
        StoreOrder? row = null;
        await host.Use<IRepository<StoreOrder>>(async r => row = await r.FirstOrDefaultAsync(a => a.Id == id));
        return row;
    }

    async Task<StoreOrderDto> Data(Guid? id) => (await Row(id))!.Data.ToObject<StoreOrderDto>();

    async Task<int> Fails(Guid? id)
    {
        var n = 0;
        await host.Use<IRepository<WriteFailOrder>>(async r => n = await r.Where(a => a.OrderId == id).CountAsync());
        return n;
    }

    static async Task Until(Func<Task<bool>> done)
    {
        // Checks every 100 ms; once 10 seconds have passed, the next failed check fails the test.
        for (var end = DateTime.Now.AddSeconds(10); !await done(); await Task.Delay(100))
        {
            Assert.True(DateTime.Now < end, "timed out");
        }
    }

    /// <summary>Runs act and returns the first message on the desk's Redis event channel that contains text (10 s at most).</summary>
    static async Task<string> Heard(string channel, string text, Action act)
    {
        // Subscribes before act runs, so a rebroadcast sent immediately is not missed.
        var queue = await Redis.GetSubscriber().SubscribeAsync(RedisChannel.Literal("altetro-desk:events:" + channel));
        try
        {
            act();
            // After 10 s ReadAsync is cancelled and throws, which fails the test.
            using var cts = new CancellationTokenSource(10000);
            while (true)
            {
                var message = (string)(await queue.ReadAsync(cts.Token)).Message!;
                // Messages without the text, such as events from other orders, are skipped.
                if (message.Contains(text)) return message;
            }
        }
        finally
        {
            // Unsubscribes even on failure, so later tests do not leave subscriptions piling up.
            await queue.UnsubscribeAsync();
        }
    }
}
