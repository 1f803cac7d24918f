/*
 * Publishes and receives typed messages through a durable fanout exchange. The constructor starts
 * connect in the background. Connect declares the exchange and a server-named queue, binds the
 * queue to the exchange, and stores the channel and queue name under a lock on the instance.
 * Publish waits at most about 15 seconds for that setup and throws if no channel exists by then.
 * Subscribe waits for setup with no time limit.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RabbitMQ.Client;

namespace FenroRix.Altetro.Common;

/// <summary>
/// MQ客户端
/// </summary>
public class MQFanoutClient<T>
{
    private MQConn _conn;
    private string _exchangeName;
    private string _queueName;

    private IModel? _channel;

    /// <summary>
    /// _initTask ends when connect finishes. _waitTask ends at whichever comes first: the
    /// connection or a 15-second delay.
    /// </summary>
    private Task _initTask;
    private Task _waitTask;

    internal MQFanoutClient(MQConn conn, string name)
    {
        this._conn = conn;
        this._exchangeName = name;
        this._initTask = Task.Run(this.connect);
        this._waitTask = Task.WhenAny(this._initTask, Task.Delay(15 * 1000));
    }

    public MQFanoutClient(string name) : this(MQConn.Altetro, name)
    {
    }

    private async Task connect()
    {
        var channel = await this._conn.CreateChannel();
        lock (this) {
            channel.ExchangeDeclare(this._exchangeName, ExchangeType.Fanout, durable: true);
            // The parameterless declare makes a new server-named queue for this client instance,
            // so each instance bound to the exchange gets its own copy of every published message.
            var queue = channel.QueueDeclare();
            // 建立交换机与队列之间的关系
            channel.QueueBind(queue.QueueName, this._exchangeName, "");
            this._channel = channel;
            this._queueName = queue.QueueName;
        }
    }

    /// <summary>
    /// 发布数据
    /// </summary>
    public void Publish(T data)
    {
        // The wait can end on the timeout with connect still pending, which is why the null check
        // follows.
        if (!this._waitTask.IsCompleted) {
            this._waitTask.Wait();
        }
        if (this._channel is null) {
            LoggerHelper.Error("MQ 未连接 [{0}]", this._exchangeName);
            throw new InvalidOperationException("MQ 未连接");
        }
        // The lock on the instance is shared with connect and Subscribe, so only one of them uses
        // the channel at a time.
        lock (this) {
            this._channel.Publish(this._exchangeName, "", data);
        }
    }

    /// <summary> 订阅数据
    /// <param name="fetchSize">预消费数量</param>
    /// <param name="onData">数据转换函数</param>
    /// </summary>
    public async void Subscribe(ushort fetchSize, Func<T, Task> onData)
    {
        await this._initTask;
        lock (this) {
            this._channel?.Subscribe(this._queueName, fetchSize, para => {
                var data = JsonConvert.DeserializeObject<T>(para.Content)!;
                return onData(data);
            });
        }
    }
}
