/*
 * Staff profile data: gender, birthday, card id, auth and role string arrays, and CookGoodIds.
 */
namespace FenroRix.Altetro.Common;

public class StaffInfo
{
    public Gender Gender { get; set; }
    public DateTimeOffset? Birthday { get; set; }
    public string CardId { get; set; }
    public string[] Auth { get; set; }
    public string[] Roles { get; set; }
    public string[] CookGoodIds { get; set; }
}
