/*
 * Holds the process-wide StackExchange.Redis connection and its default database. The static
 * constructor connects when the class is first used.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using StackExchange.Redis;

namespace FenroRix.Altetro.Common;

/// <summary>
/// redis连接池
/// </summary>
public class RedisClient
{
    private static ConnectionMultiplexer _redis = null!;

    public static ConnectionMultiplexer Redis
    {
        get => _redis;
        // Keeps Database tied to the current multiplexer, so assigning a new connection also
        // switches the database handle.
        set {
            _redis = value;
            Database = value.GetDatabase();
        }
    }

    public static IDatabase Database { get; private set; } = null!;

    static RedisClient()
    {
        // Blocks the first thread that touches this class and retries every 2 seconds with no
        // limit. An exception from reading the setting is caught the same way, so a missing
        // RedisConnection is logged and retried endlessly.
        while (true) {
            try {
                Redis = ConnectionMultiplexer.Connect(SettingHelper.RedisConnection);
            } catch (Exception e) {
                LoggerHelper.Logger.LogError("Redis连接异常: {msg}", e.Message);
                Task.Delay(2000).Wait();
                continue;
            }
            break;
        }
    }
}
