/*
 * Typed wrapper over one RedisPubSub channel. Objects are turned into text with ToJson before
 * publishing, and received text is turned back with ToObject<TMessage> before the handler runs.
 * The members are virtual, so subclasses can change how messages are sent or handled.
 */
using System;
using System.Threading.Tasks;

namespace FenroRix.Altetro.Common;

/// <summary>
/// redis的发布订阅模式，简化用法
/// </summary>
public class RedisNotify<TMessage>
{
    protected RedisPubSub PubSub { get; }

    public RedisNotify(string channel)
    {
        this.PubSub = new RedisPubSub(channel);
    }

    /// <summary>
    /// 发布
    /// </summary>
    public virtual void Publish(string msg)
    {
        this.PubSub.Publish(msg);
    }


    /// <summary>
    /// 发布
    /// </summary>
    public virtual void Publish(TMessage obj)
    {
        this.Publish(obj.ToJson());
    }

    /// <summary>
    /// 发布异步
    /// </summary>
    public virtual async Task PublishAsync(string msg)
    {
        await this.PubSub.PublishAsync(msg);
    }

    /// <summary>
    /// 发布异步
    /// </summary>
    public virtual async Task PublishAsync(TMessage msg)
    {
        await this.PublishAsync(msg.ToJson());
    }

    /// <summary>
    /// 订阅主题
    /// </summary>
    public virtual void Subscribe(Action<TMessage> handle)
    {
        // A null handler is ignored and no subscription is made.
        if (handle == null) return;
        // The wrapped handler runs for every message on the channel, and ToObject's result is
        // passed on with its nullability ignored.
        this.PubSub.Subscribe(msg => handle(msg.ToObject<TMessage>()!));
    }
}
