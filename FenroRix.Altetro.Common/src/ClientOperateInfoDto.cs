namespace FenroRix.Altetro.Common;

/// <summary>
/// State of one connected client; RecordTime is set on each update and can be compared to find
/// stale entries.
/// </summary>
public class ClientOperateInfoDto
{
    /// <summary>
    /// SignalR 连接Id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// 客户端名称
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// 当前操作模式
    /// </summary>
    public ClientOperateMode Mode{ get; set; }

    /// <summary>
    /// 更新时记录的时间
    /// </summary>
    public DateTimeOffset RecordTime { get; set; }
}
