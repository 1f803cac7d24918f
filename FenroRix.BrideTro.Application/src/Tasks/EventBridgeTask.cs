using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Furion.EventBus;
using Microsoft.Extensions.Hosting;

namespace FenroRix.BrideTro.Application.Tasks;

/// <summary>
/// 消息桥接：订阅 MQ 与 Redis 频道，按到达的类型发布到事件总线
/// </summary>
[AltetroBackgroundTask]
public class EventBridgeTask : BackgroundService
{
    private readonly IEventPublisher _publisher;

    public EventBridgeTask(IEventPublisher publisher)
    {
        _publisher = publisher;
    }

    /// <summary>
    /// Only registers subscriptions and returns at once. The handlers keep firing after
    /// ExecuteAsync completes, and stoppingToken is never passed to them.
    /// </summary>
    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // Each MQ queue maps to exactly one event bus type, and the payload is forwarded as
        // received.
        MQClients.StoreInfo.Subscribe(1, a => _publisher.PublishAsync(EventBusType.StoreInfoChange, a));
        MQClients.OrderInfo.Subscribe(1, a => _publisher.PublishAsync(EventBusType.ServiceOrderChange, a));
        MQClients.OrderSubmit.Subscribe(1, a => _publisher.PublishAsync(EventBusType.ServiceOrderSubmit, a));
        MQClients.OrderPaysuccess.Subscribe(1, a => _publisher.PublishAsync(EventBusType.PaySuccess, a));
        MQClients.PrintTest.Subscribe(1, a => _publisher.PublishAsync(EventBusType.PrinterTest, a));
        MQClients.PrintStoreOrder.Subscribe(1, a => _publisher.PublishAsync(EventBusType.PrintStoreOrder, a));
        MQClients.ConfirmOrder.Subscribe(1, a => _publisher.PublishAsync(EventBusType.ConfirmOrder, a));
        MQClients.FinishOrder.Subscribe(1, a => _publisher.PublishAsync(EventBusType.FinishOrder, a));

        // Redis channels are bridged the same way, without the leading argument the MQ
        // subscriptions take.
        RedisBus.OrderInfo.Subscribe(a => _publisher.PublishAsync(EventBusType.OrderInfoChange, a));
        RedisBus.PrintOrder.Subscribe(a => _publisher.PublishAsync(EventBusType.PrintOrder, a));
        RedisBus.PrintSwitch.Subscribe(a => _publisher.PublishAsync(EventBusType.SwitchJob, a));
        return Task.CompletedTask;
    }
}
