using FenroRix.Altetro.Common;

namespace FenroRix.BrideTro.Application;

/// <summary>
/// 打印失败类型
/// </summary>
public enum PrintFailType
{
    StoreOrder,
    OutOrder,
    PlatformOrder,
    SwitchJob
}

/// <summary>
/// Keeps every failed print (printer, type, content) in Redis, one JSON record per entry of a list.
/// </summary>
public static class PrintFailHelper
{
    static string PrintFailKey { get; } = "altetro:PrintFailKey";

    public static async Task AddRecordAsync(PrinterDto printer, PrintFailType type, string content)
    {
        var record = new { Printer = printer, Type = type.ToString(), Content = content, Time = DateTimeOffset.Now };
        await RedisClient.Database.ListRightPushAsync(PrintFailKey, record.ToJson());
    }
}
