/*
 * Wraps one received RabbitMQ message, from either a push delivery or a pull. It keeps the body
 * bytes and headers and decodes the body as UTF-8 text or as a typed object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;

namespace FenroRix.Altetro.Common;

/// <summary>
/// MQ 消息
/// </summary>
public class MQPara
{
    public IDictionary<string, object> Headers { get; }

    public ReadOnlyMemory<byte> Body { get; }

    internal MQPara(BasicDeliverEventArgs args) : this(args.Body, args.BasicProperties)
    {
    }

    internal MQPara(BasicGetResult result) : this(result.Body, result.BasicProperties)
    {
    }

    internal MQPara(ReadOnlyMemory<byte> body, IBasicProperties properties)
    {
        Body = body;
        Headers = properties.Headers!;
    }

    public string Content => Encoding.UTF8.GetString(Body.Span);

    /// <summary>
    /// String targets get the raw UTF-8 text. Any other type is parsed from JSON by
    /// MQUtil.GetContent.
    /// </summary>
    public T? ToObject<T>()
    {
        return MQUtil.GetContent<T>(Body);
    }
}
