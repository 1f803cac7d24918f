namespace FenroRix.BrideTro.Core
{
    /// <summary>
    /// 标记后台任务，启动时注册为 IHostedService
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AltetroBackgroundTaskAttribute : Attribute
    {
    }
}
