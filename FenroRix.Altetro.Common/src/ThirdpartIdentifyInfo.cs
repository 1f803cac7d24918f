/*
 * Credentials for a third-party app: a title, an app id and an app secret.
 */
namespace FenroRix.Altetro.Common;

public class ThirdpartIdentifyInfo
{
    public string Title { get; set; }
    public string AppId { get; set; }
    public string AppSecret { get; set; }
}
