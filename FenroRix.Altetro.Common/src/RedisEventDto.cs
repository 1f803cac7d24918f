namespace FenroRix.Altetro.Common;

/// <summary>
/// redis订阅数据
/// </summary>
public class RedisEventDto<T>
{
    /// <summary>
    /// 发布端Id
    /// </summary>
    public Guid PublishId { get; set; }

    /// <summary>
    /// 数据
    /// </summary>
    public T Data { get; set; }
}
