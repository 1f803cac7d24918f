using Newtonsoft.Json;

namespace FenroRix.Altetro.Common;

/// <summary>
/// Newtonsoft JSON helpers.
/// </summary>
public static class JsonEx
{
    public static string ToJson(this object? o) => JsonConvert.SerializeObject(o);

    /// <summary>
    /// Null or empty text gives default.
    /// </summary>
    public static T? ToObject<T>(this string? json) => string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json);

    /// <summary>
    /// Deep copy by a JSON round trip.
    /// </summary>
    public static T Copy<T>(T obj) => obj.ToJson().ToObject<T>()!;
}
