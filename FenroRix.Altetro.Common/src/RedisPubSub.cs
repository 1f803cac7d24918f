/*
 * RedisMessageDto is a general payload that pairs a type name with arbitrary data. RedisPubSub
 * binds one prefixed Redis channel to the shared connection's subscriber and offers synchronous
 * and asynchronous publishing plus subscription with plain string messages.
 */
using System;
using System.Threading.Tasks;
using StackExchange.Redis;

namespace FenroRix.Altetro.Common;

public class RedisMessageDto()
{
    /// <summary>
    /// Stores the enum member's name as text. The parameterless primary constructor leaves both
    /// properties null, for callers that fill them afterwards.
    /// </summary>
    public RedisMessageDto(RedisNotifyType type, object data) : this()
    {
        this.Type = type.ToString();
        this.Data = data;
    }

    public string? Type { get; set; }

    public object? Data { get; set; }

}

public class RedisPubSub
{
    public RedisPubSub(string redisChannel)
    {
        // Every event channel is prefixed with "altetro-desk:events:" and matched literally, not
        // as a pattern.
        _channel = new RedisChannel("altetro-desk:events:" + redisChannel, RedisChannel.PatternMode.Literal);
        // Reading RedisClient.Redis runs its static constructor on first use, so building any
        // RedisPubSub waits until Redis is connected.
        Subscriber = RedisClient.Redis.GetSubscriber();
    }

    public ISubscriber Subscriber { get; set; }

    private readonly RedisChannel _channel;

    public async Task PublishAsync(string message)
    {
        await Subscriber.PublishAsync(_channel, message);
    }

    public void Publish(string message)
    {
        Subscriber.Publish(_channel, message);
    }

    public void Subscribe(Action<string> action)
    {
        // The channel argument is ignored. Each message value is cast to string and passed to the
        // action.
        Subscriber.Subscribe(_channel, (_, message) => action((string)message!));
    }
}
