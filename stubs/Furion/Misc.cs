// Stands in for the Furion framework: authorization handler base and MD5 hashing.
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;

namespace Furion.Authorization
{
    public abstract class AppAuthorizeHandler
    {
        public virtual Task<bool> PipelineAsync(AuthorizationHandlerContext context, DefaultHttpContext httpContext) => Task.FromResult(true);
    }
}

namespace Furion.DataEncryption
{
    public static class MD5Encryption
    {
        /// <summary>Lower-case hex MD5 of the UTF-8 text.</summary>
        public static string Encrypt(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
