/*
 * Stores one client setting as a setting type plus an optional string payload.
 */
using FenroRix.Altetro.Common;

namespace FenroRix.BrideTro.Core;

public class AppSetting : BaseEntity
{
    public ClientSettingType Type { get; set; }
    public string? Data { get; set; }
}
