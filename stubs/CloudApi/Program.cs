// Stand-in for the store's cloud API (AppSettings:RequestUrl) that RequestHelper calls: it answers
// the /api/client/* calls in the envelope RequestHelper parses (Succeeded, Errors, Data) from the
// data in data.json, keeps uploaded orders in memory, and serves the upgrade downloads from download/.
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.Extensions.FileProviders;

var root = AppContext.BaseDirectory;
var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = root });
builder.Configuration.AddJsonFile("cloudapi.json");
var app = builder.Build();

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(root, "data.json")), null,
    new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip })!.AsObject();
var orders = data["Orders"]!.AsArray();

JsonObject Ok(JsonNode? value) => new() { ["Succeeded"] = true, ["Errors"] = null, ["Data"] = value?.DeepClone() };
JsonObject Fail(string error) => new() { ["Succeeded"] = false, ["Errors"] = error, ["Data"] = null };
bool Same(JsonNode? node, string value) => string.Equals(node?.GetValue<string>(), value, StringComparison.OrdinalIgnoreCase);
JsonNode? Find(string list, string field, string value) => data[list]!.AsArray().FirstOrDefault(a => Same(a![field], value));

app.UseStaticFiles(new StaticFileOptions {
    FileProvider = new PhysicalFileProvider(Path.Combine(root, "download")),
    RequestPath = "/download",
    ServeUnknownFileTypes = true
});

app.MapGet("/api/client/store/{code}", (string code) =>
    Find("Stores", "Code", code) is { } store ? Ok(store) : Fail($"门店不存在：{code}"));

app.MapGet("/api/client/context/{id}", (string id) => {
    if (Find("Stores", "Id", id) is not { } store || data["Contexts"]![id.ToLower()] is not { } context) {
        return Fail($"门店不存在：{id}");
    }
    var result = context.DeepClone().AsObject();
    result["Store"] = store.DeepClone();
    return Ok(result);
});

app.MapGet("/api/client/orders/{id}", (string id) => {
    if (Find("Stores", "Id", id) is null) {
        return Fail($"门店不存在：{id}");
    }
    lock (orders) {
        return Ok(new JsonArray(orders.Where(a => Same(a!["StoreId"], id)).Select(a => a!.DeepClone()).ToArray()));
    }
});

app.MapPost("/api/client/uploadOrder", (JsonObject order) => {
    var storeId = order["StoreId"]?.GetValue<string>() ?? "";
    if (Find("Stores", "Id", storeId) is null) {
        return Fail($"门店不存在：{storeId}");
    }
    lock (orders) {
        var old = orders.FirstOrDefault(a => Same(a!["Id"], order["Id"]?.GetValue<string>() ?? ""));
        if (old is null) {
            orders.Add(order);
        } else {
            orders[orders.IndexOf(old)] = order;
        }
    }
    return Ok(true);
});

app.MapGet("/api/client/member/{code}", (string code) =>
    data["Members"]![code] is { } member ? Ok(member) : Fail($"会员不存在：{code}"));

app.MapGet("/api/client/version", () => Ok(data["Version"]));
app.MapGet("/api/client/cashierVersion", () => Ok(data["CashierVersion"]));
app.MapGet("/api/client/mqSetting", () => Ok(data["MqSetting"]));

app.MapGet("/api/client/outOrderPrintFinish/{id}", (string id) => {
    if (Find("OutOrders", "Id", id) is not { } outOrder) {
        return Fail($"订单不存在：{id}");
    }
    outOrder["PrintFinished"] = true;
    return Ok(true);
});

app.Run();
