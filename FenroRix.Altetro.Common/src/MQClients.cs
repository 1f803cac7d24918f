/*
 * Exposes named message-queue clients as static properties, each built on first access. The static
 * constructor reflects over every public property and stores, under the property's name, a Lazy
 * factory that builds the property's type with the queue or exchange name from its MQueue
 * attribute. Each getter looks itself up through its caller member name and casts the shared
 * instance to its own type, so a property's type must match the client type it is declared with.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace FenroRix.Altetro.Common;

public class MQClients
{
    [AttributeUsage(AttributeTargets.Property)]
    private class MQueueAttribute(string name) : Attribute
    {
        public string Name { get; set; } = name;
    }

    /// <summary>
    /// Keyed by property name. A Lazy built from a factory alone uses its thread-safe default mode,
    /// so concurrent first reads still create one client.
    /// </summary>
    private static ConcurrentDictionary<string, Lazy<object>> _lazyClients = [];

    static MQClients()
    {
        Init();
    }

    private static void Init()
    {
        var props = typeof(MQClients).GetProperties();
        foreach (var property in props) {
            var attr = property.GetCustomAttribute<MQueueAttribute>();
            // The attribute is read now but used only inside the factory, so a public property
            // without MQueue fails on its first access, not at type initialization.
            _lazyClients[property.Name] = new Lazy<object>(() => {
                var name = attr!.Name;
                // Uses the public one-string constructor. For example, StoreInfo becomes new
                // MQFanoutClient<Guid>("storeInfo.exchange") on the shared MQConn.Altetro
                // connection.
                return Activator.CreateInstance(property.PropertyType, name)!;
            });
        }
    }

    /// <summary>
    /// Called from a property getter, property is that getter's name, such as "ConfirmOrder". A
    /// name with no entry throws KeyNotFoundException.
    /// </summary>
    private static MQLiteClient<T>? MqueueClient<T>([CallerMemberName] string? property = null)
    {
        return _lazyClients[property!].Value as MQLiteClient<T>;
    }

    private static T? GetClient<T>([CallerMemberName] string? property = null) where T : class
    {
        return _lazyClients[property!].Value as T;
    }

    [MQueue("storeInfo.exchange")]
    public static MQFanoutClient<Guid>? StoreInfo => GetClient<MQFanoutClient<Guid>>();

    [MQueue("orderInfo.exchange")]
    public static MQFanoutClient<StoreOrderDto>? OrderInfo => GetClient<MQFanoutClient<StoreOrderDto>>();

    [MQueue("orderSubmit.exchange")]
    public static MQFanoutClient<StoreOrderDto>? OrderSubmit => GetClient<MQFanoutClient<StoreOrderDto>>();

    [MQueue("orderPaysuccess.exchange")]
    public static MQFanoutClient<StoreOrderDto>? OrderPaysuccess => GetClient<MQFanoutClient<StoreOrderDto>>();

    [MQueue("printTest.exchange")]
    public static MQFanoutClient<PrintContentDto<string>>? PrintTest => GetClient<MQFanoutClient<PrintContentDto<string>>>();

    [MQueue("confirmOrder")] 
    public static MQLiteClient<Guid>? ConfirmOrder => MqueueClient<Guid>();

    [MQueue("finishOrder")] 
    public static MQLiteClient<Guid>? FinishOrder => MqueueClient<Guid>();

    [MQueue("printStoreOrder.exchange")]
    public static MQFanoutClient<PrintStoreOrderDto>? PrintStoreOrder => GetClient<MQFanoutClient<PrintStoreOrderDto>>();
}
