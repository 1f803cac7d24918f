namespace FenroRix.Altetro.Common;

/// <summary>
/// 发送给客户端的消息
/// </summary>
public class MessageDto
{
    /// <summary>
    /// 消息类型
    /// </summary>
    public MessageType Type { get; set; }

    /// <summary>
    /// 传递信息
    /// </summary>
    public string? Data { get; set; }

    /// <summary>
    /// 发送时间-用于消息时间比较
    /// </summary>
    public DateTimeOffset? SendTime { get; set; }
}
