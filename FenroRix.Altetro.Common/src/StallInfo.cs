/*
 * Stall settings that hold only a list of good ids as strings.
 */
namespace FenroRix.Altetro.Common;

public class StallInfo
{
    public string[] GoodIds { get; set; }
}
