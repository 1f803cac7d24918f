/*
 * Authorization handler whose pipeline check returns true for every request, so every request
 * passes it.
 */
using Furion.Authorization;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;

namespace FenroRix.BrideTro.Web.Core;

public class JwtHandler : AppAuthorizeHandler
{
    public override Task<bool> PipelineAsync(AuthorizationHandlerContext context,
        DefaultHttpContext httpContext)
    {
        return Task.FromResult(true);
    }
}
