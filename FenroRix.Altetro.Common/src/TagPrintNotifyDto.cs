namespace FenroRix.Altetro.Common;

/// <summary>
/// Carries whichever order kind triggered a label print; normally only one of the three is set.
/// </summary>
public class TagPrintNotifyDto
{
    public StoreOrderDto? Order { get; set; }

    public OutOrderDto? OutOrder { get; set; }

    public PlatformOrderDto? PlatformOrder { get; set; }
}
