/*
 * Extension methods on a RabbitMQ channel that hold the conventions the clients share: durable
 * queues, bodies written as JSON in UTF-8, and manual acknowledgement. Subscribe registers an
 * event-driven consumer whose deliveries go through onMqMessage. BasicConsume pulls a single
 * message with BasicGet. Both paths ack every message after its handler has run, whether the
 * handler succeeded or failed, so no message is redelivered because of a handler error.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace FenroRix.Altetro.Common;

/// <summary>
/// MQ工具
/// </summary>
public static class MQUtil
{
    /// <summary>
    /// 声明队列
    /// </summary>
    public static void QueueDeclare(this IModel channel, string queue)
    {
        channel.QueueDeclare(queue, exclusive: false, durable: true, autoDelete: false);
    }

    /// <summary>
    /// 发布消息, item将被序列化，UTF8格式
    /// </summary>
    public static void Publish(this IModel channel, string exchange, string route, object item)
    {
        // Even a string item is serialized, so it is sent as a quoted JSON string.
        var message = JsonConvert.SerializeObject(item);
        var body = Encoding.UTF8.GetBytes(message);
        channel.BasicPublish(exchange: exchange, routingKey: route, body: body);
    }

    /// <summary> 订阅消息
    /// <param name="model">链接通道</param>
    /// <param name="queue">队列名称</param>
    /// <param name="prefetchCount">预提取个数</param>
    /// <param name="action">处理消息的函数</param>
    /// </summary>
    public static void Subscribe(this IModel model, string queue, ushort prefetchCount, Func<MQPara, Task> action)
    {
        // A prefetch of 0 means no limit in AMQP, so it is raised to 1. For example, fetchSize 0
        // becomes 1.
        prefetchCount = Math.Max(prefetchCount, (ushort)1);
        //消费者每次从队列获取的消息数量,只有在手动应答的情况才生效
        model.BasicQos(0, prefetchCount, false);
        var consumer = new EventingBasicConsumer(model);
        // The handler's task is not awaited here. The event returns while the handler runs, and
        // the ack comes later from its continuation.
        consumer.Received += (_, ea) => { onMqMessage(model, ea, action); };
        //消费者开启监听
        model.BasicConsume(queue, autoAck: false, consumer: consumer);
    }

    public static async Task<bool> BasicConsume<T>(this IModel model, string queue, Func<T, Task> action)
    {
        // Without auto-ack, the message stays unacknowledged until the finally block. A null
        // result means the queue is empty.
        var msg = model.BasicGet(queue, autoAck: false);
        if (msg is null) {
            return false;
        }
        // Decoding errors are caught as well, so a malformed message is logged, acked and dropped,
        // and true is still returned so callers keep pulling.
        try {
            MQPara para = new MQPara(msg);
            var data = para.ToObject<T>();
            await action(data!);
        } catch (Exception e) {
            LoggerHelper.Error(e);
        } finally {
            model.BasicAck(msg.DeliveryTag, multiple: false);
        }
        return true;
    }

    internal static T GetContent<T>(this BasicDeliverEventArgs args)
    {
        return GetContent<T>(args.Body);
    }

    internal static T GetContent<T>(ReadOnlyMemory<byte> body)
    {
        // Strings skip JSON parsing, so text is returned exactly as received.
        if (typeof(T) == typeof(string))
            return (T)(object)Encoding.UTF8.GetString(body.Span);
        return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(body.Span))!;
    }

    /// <summary>
    /// Runs once per delivery. The existing continuation acks after the handler's task completes.
    /// </summary>
    private static void onMqMessage(IModel model, BasicDeliverEventArgs eventArgs, Func<MQPara, Task> action)
    {
        MQPara para = new MQPara(eventArgs);
        try {
            // The ack runs once the handler task finishes, whether it succeeded or failed, so
            // failed messages are logged and not delivered again.
            action(para).ContinueWith(task => {
                if (task.IsFaulted) {
                    LoggerHelper.Error(task.Exception!, "receive message fail");
                }
                ack();
            });
        } catch (Exception e) {
            LoggerHelper.Error(e, "receive message fail");
            ack();
        }

        void ack()
        {
            // Ack errors, for example on a channel that has closed, are logged and not rethrown,
            // so they do not escape the continuation.
            try {
                model.BasicAck(eventArgs.DeliveryTag, multiple: false);
            } catch (Exception e) {
                LoggerHelper.Error(e, "Ack mq msg fail");
            }
        }
    }
}
