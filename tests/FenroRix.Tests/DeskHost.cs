using System.Text;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Application;
using FenroRix.BrideTro.Core;
using FenroRix.BrideTro.Web.Entry;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace FenroRix.Tests;

/// <summary>Every test class that uses the desk service joins this collection: [Collection("desk")].</summary>
[CollectionDefinition("desk")]
public class DeskCollection : ICollectionFixture<DeskHost>;

/// <summary>The one desk service of the test run (Furion's App state is static), on a fresh SQLite file, from FenroRix.BrideTro.Web.Entry as start.sh runs it.</summary>
public sealed class DeskHost : IDisposable
{
    /// <summary>The stand-in's store (stubs/CloudApi/data.json).</summary>
    public const string StoreCode = "S001";
    public static readonly Guid StoreId = Guid.Parse("5d2f6a10-0000-4000-8000-000000000001");

    /// <summary>The running host; Factory.Services is the app's root provider.</summary>
    public WebApplicationFactory<SingleFilePublish> Factory { get; }
    /// <summary>Client of the host (base address http://localhost/; use relative urls like "api/client/info").</summary>
    public HttpClient Client { get; }

    public DeskHost()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "FenroRix.slnx"))) dir = dir.Parent!;
        var entry = Path.Combine(dir.FullName, "FenroRix.BrideTro.Web.Entry");
        Directory.SetCurrentDirectory(entry);
        var db = Path.Combine(Path.GetTempPath(), "fenrorix-tests.db");
        File.Delete(db);
        Environment.SetEnvironmentVariable("ConnectionStrings__DeskDbContext", $"Data Source={db}");
        Factory = new WebApplicationFactory<SingleFilePublish>().WithWebHostBuilder(b => b.UseEnvironment("Production").UseContentRoot(entry));
        Client = Factory.CreateClient();
        // Waits for the start-up task (5 s): it found no store, so it leaves GlobalData alone from here on.
        Factory.Services.GetServices<IHostedService>().OfType<StartUpTask>().Single().ExecuteTask!.Wait();
    }

    /// <summary>GET url; the envelope {statusCode, data, succeeded, errors}.</summary>
    public async Task<JObject> GetJson(string url) => JObject.Parse(await (await Client.GetAsync(url)).Content.ReadAsStringAsync());

    /// <summary>POST body as JSON to url; the envelope.</summary>
    public async Task<JObject> PostJson(string url, object body) => JObject.Parse(await (await Client.PostAsync(url,
        new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json"))).Content.ReadAsStringAsync());

    /// <summary>Binds the desk to the stand-in's store as the settings page does (idempotent); the envelope.</summary>
    public Task<JObject> Bind() => GetJson($"api/system/context/{StoreId}");

    /// <summary>Runs work with service T (e.g. ISystemService, IRepository&lt;StoreOrder&gt;) from a new scope.</summary>
    public async Task Use<T>(Func<T, Task> work) where T : notnull
    {
        using var scope = Factory.Services.CreateScope();
        await work(scope.ServiceProvider.GetRequiredService<T>());
    }

    /// <summary>The saved AppSetting rows of one type, read through the app's ISystemService.</summary>
    public async Task<List<AppSetting>> Settings(ClientSettingType type)
    {
        var rows = new List<AppSetting>();
        await Use<ISystemService>(async s => rows = (await s.GetAppSettingAsync()).Where(a => a.Type == type).ToList());
        return rows;
    }

    public void Dispose()
    {
        Client.Dispose();
        Factory.Dispose();
    }
}
