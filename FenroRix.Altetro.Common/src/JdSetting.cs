namespace FenroRix.Altetro.Common;

/// <summary>
/// Jingdong open-API settings. Domain is the absolute base address, Mode the path segment put
/// before every call, and OpenLogger turns request logging on.
/// </summary>
public class JdSetting
{
    public string Domain { get; set; }
    public string Mode { get; set; }
    public string AppKey { get; set; }
    public string AppSecret { get; set; }
    public bool OpenLogger { get; set; }
}
