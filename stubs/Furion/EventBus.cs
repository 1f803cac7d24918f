// Stands in for the Furion framework: in-process event bus with attribute-bound subscribers.
using System.Reflection;
using Furion;
using Furion.EventBus;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Furion.EventBus
{
    /// <summary>Marks a class whose [EventSubscribe] methods handle events.</summary>
    public interface IEventSubscriber
    {
    }

    /// <summary>Binds a handler method <c>Task M(EventHandlerExecutingContext)</c> to an event id (e.g. an enum value).</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class EventSubscribeAttribute(object eventId) : Attribute
    {
        public object EventId { get; } = eventId;
    }

    public sealed class EventSource(object eventId, object payload)
    {
        public object EventId { get; } = eventId;

        public object Payload { get; } = payload;
    }

    public sealed class EventHandlerExecutingContext(EventSource source)
    {
        public EventSource Source { get; } = source;
    }

    /// <summary>Publishes an event to every handler bound to its id.</summary>
    public interface IEventPublisher
    {
        /// <summary>Queues each matching handler on the thread pool and returns without awaiting them.</summary>
        Task PublishAsync(object eventId, object? payload);
    }

    internal sealed class EventPublisher(IServiceProvider services, ILogger<EventPublisher> logger) : IEventPublisher
    {
        private readonly Lazy<(Type Type, MethodInfo Method, object EventId)[]> handlers = new(() => App.Assemblies
            .SelectMany(a => a.GetTypes())
            .Where(t => t.IsClass && !t.IsAbstract && typeof(IEventSubscriber).IsAssignableFrom(t))
            .SelectMany(t => t.GetMethods().SelectMany(m => m.GetCustomAttributes<EventSubscribeAttribute>().Select(a => (t, m, a.EventId))))
            .ToArray());

        public Task PublishAsync(object eventId, object? payload)
        {
            var context = new EventHandlerExecutingContext(new EventSource(eventId, payload!));
            foreach (var (type, method, _) in handlers.Value.Where(h => h.EventId.Equals(eventId) || h.EventId.ToString() == eventId.ToString()))
            {
                Task.Run(async () =>
                {
                    try
                    {
                        var subscriber = ActivatorUtilities.GetServiceOrCreateInstance(services, type);
                        if (method.Invoke(subscriber, BindingFlags.DoNotWrapExceptions, null, [context], null) is Task task) await task;
                    }
                    catch (Exception ex)
                    {
                        logger.LogError(ex, "Event {EventId} handler {Type}.{Method} failed", eventId, type.Name, method.Name);
                    }
                });
            }
            return Task.CompletedTask;
        }
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class EventBusServiceCollectionExtensions
    {
        /// <summary>Registers IEventPublisher; subscribers are already singletons through ISingleton.</summary>
        public static IServiceCollection AddEventBus(this IServiceCollection services) =>
            services.AddSingleton<IEventPublisher, EventPublisher>();
    }
}
