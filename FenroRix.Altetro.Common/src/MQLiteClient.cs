/*
 * Sends and receives typed messages on one named durable queue. It publishes through the default
 * exchange with the queue name as routing key. Connection setup runs in the background as the
 * constructor starts it, and Publish and BatchConsume wait at most about 15 seconds for it.
 * Subscribe registers a push consumer, while BatchConsume pulls messages one at a time through
 * MQUtil.BasicConsume.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RabbitMQ.Client;

namespace FenroRix.Altetro.Common;

/// <summary>
/// MQ客户端,直连队列
/// </summary>
public class MQLiteClient<T>
{
    private MQConn _conn;

    private string _queue;
    private Task _initTask;
    private IModel? _channel;
    private Task _waitTask;

    internal MQLiteClient(MQConn conn, string queue)
    {
        this._conn = conn;
        this._queue = queue;
        this._initTask = Task.Run(this.connect);
        // Completes when connect finishes or after 15 seconds, whichever is first.
        this._waitTask = Task.WhenAny(this._initTask, Task.Delay(15 * 1000));
    }

    public MQLiteClient(string queue) : this(MQConn.Altetro, queue)
    {
    }

    private async Task connect()
    {
        var channel = await this._conn.CreateChannel();
        lock (this) {
            // The MQUtil overload declares the queue durable, non-exclusive and not auto-deleted.
            channel.QueueDeclare(this._queue);
            this._channel = channel;
        }
    }

    /// <summary>
    /// 发布数据
    /// </summary>
    public void Publish(T data)
    {
        if (!this._waitTask.IsCompleted) {
            this._waitTask.Wait();
        }
        if (this._channel is null) {
            LoggerHelper.Error("MQ 未连接 [{0}]", this._queue);
            throw new InvalidOperationException("MQ 未连接");
        }
        lock (this) {
            // An empty exchange name selects the default exchange, which routes straight to the
            // queue whose name equals the routing key.
            this._channel.Publish(string.Empty, this._queue, data);
        }
    }

    /// <summary> 订阅数据
    /// <param name="fetchSize">预消费数量</param>
    /// <param name="onData">数据转换函数</param>
    /// </summary>
    public async void Subscribe(ushort fetchSize, Func<T, Task> onData)
    {
        // Waits for connect with no time limit. If the channel is still null, no consumer is
        // registered.
        await this._initTask;
        lock (this) {
            this._channel?.Subscribe(this._queue, fetchSize, para => {
                var data = JsonConvert.DeserializeObject<T>(para.Content)!;
                return onData(data);
            });
        }
    }
    
    /// <summary>
    /// Pulls messages one at a time until the queue is empty; with maxData set it stops after
    /// maxData messages, because the check runs after each one is handled.
    /// </summary>
    public async Task BatchConsume(Func<T, Task> onData, int? maxData = null)
    {
        // Blocks the calling thread for up to 15 seconds. If no channel exists after that, the
        // method returns without consuming anything.
        if (!this._waitTask.IsCompleted) {
            this._waitTask.Wait();
        }

        if (this._channel is null) {
            return;
        }
        var count = 0;
        // BasicConsume returns false when the queue is empty, which ends the loop. Each pulled
        // message is acked even if onData throws. With maxData 0 or less, the first check already
        // holds after one message, so one message is still handled.
        while(await this._channel.BasicConsume<T>(this._queue, onData))
        {
            if (maxData.HasValue && maxData <= ++count) {
                return;
            }
        }
    }
}
