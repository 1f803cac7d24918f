/*
 * Exercises the desk's HTTP API and a few helpers against the shared host: store lookup and
 * binding, settings persistence, login, serving the bound context, order listing and search,
 * member lookup, voice settings, upgrade downloads, loading the setting file and the two log
 * sinks. Orders are seeded directly into the repository and read back through the API, so each
 * filter can be checked against known rows. Tests that change the bound store call host.Bind
 * afterwards to restore it.
 */
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Application;
using FenroRix.BrideTro.Core;
using Furion.DatabaseAccessor;
using Furion.Logging.Extensions;
using Mapster;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using System.Reflection;
using Xunit;

namespace FenroRix.Tests;

/// <summary>
/// Sharing the "desk" collection with EventJobTests keeps these tests from running alongside those
/// on the same database and global state.
/// </summary>
[Collection("desk")]
public class HttpJobTests(DeskHost host)
{
    /// <summary>
    /// Pay times in the search test are offsets from this fixed moment, so the time windows give
    /// known results.
    /// </summary>
    static readonly DateTimeOffset Day = new(2020, 1, 1, 10, 0, 0, TimeSpan.FromHours(8));

    [Fact]
    public async Task SettingPage_FindsAndBindsStore()
    {
        var page = await host.Client.GetStringAsync("pages/setting.html");
        Assert.Contains("id=\"code\"", page);
        Assert.Contains("/api/system/store/", page);
        Assert.Contains("/api/system/context/", page);

        var store = (await host.GetJson($"api/system/store/{DeskHost.StoreCode}"))["data"]!;
        Assert.Equal(DeskHost.StoreId, (Guid)store["id"]!);
        // Binding by id succeeds and saves the id as a lower-case string together with the fetched
        // context.
        Assert.True((bool)(await host.GetJson($"api/system/context/{store["id"]}"))["succeeded"]!);
        Assert.Equal(DeskHost.StoreId.ToString().ToLower(), (await host.Settings(ClientSettingType.StoreId)).Single().Data);
        Assert.Contains("admin", (await host.Settings(ClientSettingType.DataContext)).Single().Data);
    }

    [Fact]
    public async Task UnknownStore_FailsWithCloudError()
    {
        var res = await host.GetJson("api/system/store/X999");
        Assert.False((bool)res["succeeded"]!);
        // The cloud's error text is passed through unchanged in errors.
        Assert.Equal("门店不存在：X999", (string?)res["errors"]);
    }

    [Fact]
    public async Task SaveStoreId_WritesOnlyChangedId()
    {
        var other = Guid.NewGuid();
        await host.Use<ISystemService>(s => s.SaveStoreIdAsync(DeskHost.StoreId));
        var first = (await host.Settings(ClientSettingType.StoreId)).Single();
        await host.Use<ISystemService>(s => s.SaveStoreIdAsync(DeskHost.StoreId));
        // Saving the same id again leaves UpdatedTime alone, so nothing is written.
        Assert.Equal(first.UpdatedTime, (await host.Settings(ClientSettingType.StoreId)).Single().UpdatedTime);

        await host.Use<ISystemService>(s => s.SaveStoreIdAsync(other));
        var row = (await host.Settings(ClientSettingType.StoreId)).Single();
        // A different id updates the same row rather than adding a second one.
        Assert.Equal((first.Id, other.ToString()), (row.Id, row.Data));
        Assert.NotEqual(first.UpdatedTime, row.UpdatedTime);
        await host.Bind();
    }

    [Fact]
    public async Task Login_ChecksPassword()
    {
        await host.Bind();
        var ok = await host.PostJson("api/client/login", new LoginDto { UserName = "Admin", Password = "123456" });
        // The user name matches regardless of case and comes back in lower case.
        Assert.Equal("admin", (string?)ok["data"]!["userName"]);
        var wrong = await host.PostJson("api/client/login", new LoginDto { UserName = "admin", Password = "654321" });
        // A wrong password still answers, but with null data.
        Assert.Equal(JTokenType.Null, wrong["data"]!.Type);
    }

    [Fact]
    public async Task InfoStockVersion_ServeBoundContext()
    {
        await host.Bind();
        Assert.Equal(DeskHost.StoreCode, (string?)(await host.GetJson("api/client/info"))["data"]!["store"]!["code"]);
        Assert.Equal("5d2f6a10-0000-4000-8000-000000000601", (string?)(await host.GetJson("api/client/stock"))["data"]!["id"]);
        Assert.Equal("7.4.0", (string?)(await host.GetJson("api/client/version"))["data"]);
    }

    [Fact]
    public async Task Orders_ListsBoundStoreOnly()
    {
        await host.Bind();
        var mine = await Seed(Order(DeskHost.StoreId, null, Day, StoreOrderStatus.Eating));
        var foreign = await Seed(Order(Guid.NewGuid(), null, Day, StoreOrderStatus.Eating));
        var ids = Ids(await host.GetJson("api/client/orders"));
        Assert.Contains(mine[0], ids);
        Assert.DoesNotContain(foreign[0], ids);
    }

    [Fact]
    public async Task OrderSearch_EachFilterExcludes()
    {
        await host.Bind();
        Guid staff = Guid.NewGuid(), s = DeskHost.StoreId;
        var o = await Seed(Order(s, staff, Day, StoreOrderStatus.Settled), Order(s, staff, Day.AddDays(1), StoreOrderStatus.Cancel),
            Order(s, Guid.NewGuid(), Day.AddHours(2), StoreOrderStatus.Refunded));
        // Intersecting with the seeded ids ignores rows from other tests and keeps the seeded
        // order.
        async Task<Guid[]> Find(SearchStoreOrderDto dto) => o.Intersect(Ids(await host.PostJson("api/client/orders", dto))).ToArray();

        Assert.Equal(o, await Find(new()));
        Assert.Equal([o[0], o[1]], await Find(new() { AccountStaffId = staff }));
        // Every CreatedTime is now, so the time filters must act on PayTime: a start at Day+1h
        // keeps the orders paid at Day+1d and Day+2h and drops the one paid at Day.
        Assert.Equal([o[1], o[2]], await Find(new() { StartTime = Day.AddHours(1) }));
        Assert.Equal([o[0], o[2]], await Find(new() { EndTime = Day.AddHours(3) }));
        Assert.Equal([o[2]], await Find(new() { StartTime = Day.AddHours(1), EndTime = Day.AddHours(3) }));
        // Status works as a set of flags: Settled or Refunded matches orders 0 and 2.
        Assert.Equal([o[0], o[2]], await Find(new() { Status = StoreOrderStatus.Settled | StoreOrderStatus.Refunded }));
    }

    [Fact]
    public async Task Member_FoundOrCloudError()
    {
        var member = (await host.GetJson("api/client/member/M001"))["data"]!["member"]!;
        Assert.Equal(("5d2f6a10-0000-4000-8000-000000000901", "会员一"), ((string?)member["id"], (string?)member["userName"]));
        var unknown = await host.GetJson("api/client/member/M999");
        Assert.Equal((false, "会员不存在：M999"), ((bool)unknown["succeeded"]!, (string?)unknown["errors"]));
    }

    [Fact]
    public async Task Voice_SavedOnceAndReadBack()
    {
        var voice = new { DeviceType = "Api", Cashiers = new[] { new { Name = "收银1", Desks = new[] { "A1" } } } };
        Assert.True((bool)(await host.PostJson("api/client/voice", voice))["succeeded"]!);
        // Posting the same setting twice still leaves a single VoiceSetting row.
        Assert.True((bool)(await host.PostJson("api/client/voice", voice))["succeeded"]!);
        var read = (await host.GetJson("api/client/voice"))["data"]!;
        Assert.Equal(("Api", "A1"), ((string?)read["deviceType"], (string?)read["cashiers"]![0]!["desks"]![0]));
        Assert.Contains("收银1", (await host.Settings(ClientSettingType.VoiceSetting)).Single().Data);
    }

    [Fact]
    public async Task Upgrade_NotNeededAndCashierVersion()
    {
        Assert.False((bool)(await host.GetJson("api/client/needUpgrade"))["data"]!["needUpgrade"]!);
        Assert.Equal("1.0.0", (string?)(await host.GetJson("api/client/cashierVersion"))["data"]);
        var soft = await File.ReadAllBytesAsync("../stubs/CloudApi/download/client/dorbetor-cashier.exe");
        // The download must match the cloud's file byte for byte.
        Assert.Equal(soft, await host.Client.GetByteArrayAsync("api/client/cashierSoft"));

        // A package the cloud does not serve is an error, not an empty download.
        var served = "../stubs/CloudApi/bin/Debug/net10.0/download/client/dorbetor-cashier.exe";
        // Moving the served file away makes the cloud unable to serve it; the finally block puts
        // it back for later runs.
        File.Move(served, served + ".away");
        try
        {
            Assert.False((bool)(await host.GetJson("api/client/cashierSoft"))["succeeded"]!);
        }
        finally
        {
            File.Move(served + ".away", served);
        }
    }

    [Fact]
    public void Settings_ReadFromWorkingDirectory()
    {
        var (back, dir) = (Environment.CurrentDirectory, Directory.CreateTempSubdirectory().FullName);
        // LoadJsonFile reads from the working directory, so a temporary directory is used and
        // restored afterwards.
        Environment.CurrentDirectory = dir;
        try
        {
            File.WriteAllText("desk-setting.json", "{\"RedisConnection\":\"here\"}");
            // The loader is private and static, so it is called through reflection with no
            // arguments.
            var load = typeof(SettingHelper).GetMethod("LoadJsonFile", BindingFlags.NonPublic | BindingFlags.Static)!;
            Assert.Equal("here", ((IConfigurationRoot)load.Invoke(null, null)!)["RedisConnection"]);
        }
        finally
        {
            Environment.CurrentDirectory = back;
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void Logs_InfoAndErrorSinks()
    {
        var info = $"info {Guid.NewGuid()}";
        // The {{0}} escape puts a literal {0} in the message, so the check also shows the
        // placeholder is written as-is.
        var error = $"error {{0}} {Guid.NewGuid()}";
        info.LogInformation();
        error.LogError();
        string Log(string sink) => File.ReadAllText($"logs/{DateTimeOffset.Now:yyyy-MM-dd}_{sink}.log");
        Assert.Contains(info, Log("info"));
        Assert.Contains(error, Log("info"));
        Assert.Contains(error, Log("err"));
        // Information goes only to the info log, while errors go to both logs.
        Assert.DoesNotContain(info, Log("err"));
    }

    static StoreOrderDto Order(Guid store, Guid? staff, DateTimeOffset pay, StoreOrderStatus status) => new()
    {
        Id = Guid.NewGuid(), StoreId = store, AccountStaffId = staff, PayTime = pay, OrderStatus = status,
        CreatedTime = DateTimeOffset.Now, DeskName = "A1", Goods = []
    };

    /// <summary>Stores the orders as the program does (dto.Adapt, time stamps set); their ids in order.</summary>
    async Task<Guid[]> Seed(params StoreOrderDto[] dtos)
    {
        await host.Use<IRepository<StoreOrder>>(async repo =>
        {
            foreach (var dto in dtos)
            {
                var order = dto.Adapt<StoreOrder>();
                order.CreatedTimeStamp = order.CreatedTime.ToTimeStamp();
                // Orders without a pay time get PayTimeStamp 0.
                order.PayTimeStamp = dto.PayTime?.ToTimeStamp() ?? 0;
                await repo.InsertNowAsync(order);
            }
        });
        return dtos.Select(a => a.Id!.Value).ToArray();
    }

    static Guid[] Ids(JObject res) => res["data"]!.Select(a => (Guid)a["id"]!).ToArray();
}
