/*
 * Builds one RabbitMQ connection factory from the configured settings, with automatic recovery
 * every 10 seconds. It hands out new channels and keeps retrying until the broker accepts a
 * connection.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using RabbitMQ.Client;

namespace FenroRix.Altetro.Common;

public class MQConn
{
    private MQConn()
    {
        this.ConnFactory = new ConnectionFactory {
            Uri = new Uri(SettingHelper.RabbitMqConnection.ToString()),
            AutomaticRecoveryEnabled = true,
            NetworkRecoveryInterval = TimeSpan.FromSeconds(10),
        };
    }

    public static MQConn Altetro { get; } = new MQConn();

    internal IConnectionFactory ConnFactory { get; }

    /// <summary>
    /// Each call opens a new connection and one channel on it. After a failure it logs, waits 15
    /// seconds and tries again with no limit, so the task completes only once a connection
    /// succeeds.
    /// </summary>
    public async Task<IModel> CreateChannel()
    {
        while (true) {
            try {
                return this.ConnFactory.CreateConnection().CreateModel();
            } catch (Exception e) {
                LoggerHelper.Logger.LogError("Rabbitmq连接异常: {msg}", e.Message);
                await Task.Delay(15 * 1000);
            }
        }
    }
}
