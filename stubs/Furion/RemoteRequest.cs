// Stands in for the Furion framework: HTTP requests sent from URL strings.
using System.Text;
using Newtonsoft.Json;

namespace Furion.RemoteRequest.Extensions
{
    /// <summary>Requests through one shared client (10 s timeout); non-success responses are returned, not thrown.</summary>
    public static class HttpRequestExtensions
    {
        internal static readonly HttpClient Client = new() { Timeout = TimeSpan.FromSeconds(10) };

        public static Task<HttpResponseMessage> GetAsync(this string url) => Client.GetAsync(url);

        /// <summary>Serialises <paramref name="body"/> as JSON for a later PostAsync.</summary>
        public static HttpRequestPart SetBody(this string url, object body, string contentType, Encoding encoding) =>
            new(url, new StringContent(JsonConvert.SerializeObject(body), encoding, contentType));
    }

    public sealed class HttpRequestPart(string url, HttpContent content)
    {
        public Task<HttpResponseMessage> PostAsync() => HttpRequestExtensions.Client.PostAsync(url, content);
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class RemoteRequestServiceCollectionExtensions
    {
        // The string extensions are static and need no registration.
        public static IServiceCollection AddRemoteRequest(this IServiceCollection services) => services;
    }
}
