/*
 * Exposes typed Redis publish/subscribe channels as static properties, each built on first access.
 * The static constructor reflects over every public property and registers, under the property's
 * name, a Lazy factory that builds the property's RedisNotify type with the name from its
 * RedisEvent attribute. Each getter finds itself by its caller member name. The Redis channel
 * comes from the attribute, not the property name: ReceiveCashier uses "NotifyServiceEvent" and
 * TagPrintNotify uses "TagPrint". Publishers and subscribers of one property share its message
 * type, since payloads travel as text.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FenroRix.Altetro.Common;

/// <summary>
/// redis连接对象
/// </summary>
public static class RedisBus
{
    [AttributeUsage(AttributeTargets.Property)]
    private class RedisEventAttribute(string name) : Attribute
    {
        public string Name { get; set; } = name;
    }

    /// <summary>
    /// Keyed by property name. A Lazy in its default mode runs the factory only once, even under
    /// concurrent first reads.
    /// </summary>
    private static ConcurrentDictionary<string, Lazy<object>> _lazyNotifies = [];

    static RedisBus()
    {
        Init();
    }

    private static void Init()
    {
        var props = typeof(RedisBus).GetProperties();
        foreach (var property in props) {
            var attr = property.GetCustomAttribute<RedisEventAttribute>();
            // Building a RedisNotify builds a RedisPubSub, which reads RedisClient.Redis. The
            // first property read can therefore block inside RedisClient's static constructor
            // until Redis connects.
            _lazyNotifies[property.Name] = new Lazy<object>(() => {
                var name = attr!.Name;
                // For example, OrderHandle becomes new
                // RedisNotify<RedisEventDto<Guid>>("OrderHandleEvent"), which RedisPubSub maps to
                // the channel "altetro-desk:events:OrderHandleEvent".
                return Activator.CreateInstance(property.PropertyType, name)!;
            });
        }
    }

    /// <summary>
    /// Called from a getter, property holds that getter's name. A missing key throws
    /// KeyNotFoundException, and a type mismatch gives null.
    /// </summary>
    private static T? GetEvent<T>([CallerMemberName] string? property = null) where T : class
    {
        return _lazyNotifies[property!].Value as T;
    }

    [RedisEvent("StoreInfoChangeEvent")]
    public static RedisNotify<ContextDataDto>? StoreInfo => GetEvent<RedisNotify<ContextDataDto>>();

    [RedisEvent("OrderChangeEvent")]
    public static RedisNotify<StoreOrderDto>? OrderInfo => GetEvent<RedisNotify<StoreOrderDto>>();

    [RedisEvent("OrderSubmitEvent")]
    public static RedisNotify<StoreOrderDto>? OrderSubmit => GetEvent<RedisNotify<StoreOrderDto>>();

    [RedisEvent("OrderHandleEvent")]
    public static RedisNotify<RedisEventDto<Guid>>? OrderHandle => GetEvent<RedisNotify<RedisEventDto<Guid>>>();

    [RedisEvent("ChangeDeskEvent")]
    public static RedisNotify<StoreOrderDto>? ChangeDesk => GetEvent<RedisNotify<StoreOrderDto>>();

    [RedisEvent("PrintOrderEvent")]
    public static RedisNotify<PrintContentDto<StoreOrderDto>>? PrintOrder => GetEvent<RedisNotify<PrintContentDto<StoreOrderDto>>>();

    [RedisEvent("PrintSwitchEvent")]
    public static RedisNotify<SwitchJobDto>? PrintSwitch => GetEvent<RedisNotify<SwitchJobDto>>();

    [RedisEvent("ConfirmOrderEvent")]
    public static RedisNotify<Guid>? ConfirmOrder => GetEvent<RedisNotify<Guid>>();

    [RedisEvent("FinishOrderEvent")]
    public static RedisNotify<Guid>? FinishOrder => GetEvent<RedisNotify<Guid>>();

    [RedisEvent("PaySuccessEvent")]
    public static RedisNotify<StoreOrderDto>? PaySuccess => GetEvent<RedisNotify<StoreOrderDto>>();

    /// <summary>
    /// Shares its message type with ReceiveCashier but uses a separate channel, so the two never
    /// receive each other's messages.
    /// </summary>
    [RedisEvent("NotifyCashierEvent")]
    public static RedisNotify<RedisMessageDto>? NotifyCashier => GetEvent<RedisNotify<RedisMessageDto>>();

    /// <summary>
    /// 新的收款通知
    /// </summary>
    [RedisEvent("NotifyServiceEvent")]
    public static RedisNotify<RedisMessageDto>? ReceiveCashier => GetEvent<RedisNotify<RedisMessageDto>>();

    [RedisEvent("XProcessNotify")]
    public static RedisNotify<XProcessNotifyDto>? XProcessNotify => GetEvent<RedisNotify<XProcessNotifyDto>>();

    [RedisEvent("TagPrint")]
    public static RedisNotify<TagPrintNotifyDto>? TagPrintNotify => GetEvent<RedisNotify<TagPrintNotifyDto>>();
}
