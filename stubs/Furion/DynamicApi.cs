// Stands in for the Furion framework: dynamic API controllers and the unified result envelope.
using System.ComponentModel;
using System.Reflection;
using Furion;
using Furion.DynamicApiController;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Microsoft.AspNetCore.Mvc.Controllers;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Logging;

namespace Furion.DynamicApiController
{
    /// <summary>Makes a public class a controller routed at api/{class name without "AppService", first letter lower-case}.</summary>
    public interface IDynamicApiController
    {
    }

    internal sealed class DynamicApiControllerFeatureProvider : ControllerFeatureProvider
    {
        protected override bool IsController(TypeInfo type) => base.IsController(type)
            || (type.IsPublic && type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && typeof(IDynamicApiController).IsAssignableFrom(type));
    }

    internal sealed class DynamicApiConvention : IApplicationModelConvention
    {
        public void Apply(ApplicationModel application)
        {
            foreach (var controller in application.Controllers.Where(c => typeof(IDynamicApiController).IsAssignableFrom(c.ControllerType)))
            {
                var name = controller.ControllerType.Name;
                name = name.EndsWith("AppService") ? name[..^"AppService".Length] : name;
                // Only the controller gets this route; Furion also derives an action segment and
                // the HTTP verb from each method name, which this stub leaves to the actions' own
                // attributes.
                var route = new AttributeRouteModel(new RouteAttribute($"api/{char.ToLowerInvariant(name[0])}{name[1..]}"));
                if (controller.Selectors.Count == 0) controller.Selectors.Add(new SelectorModel());
                foreach (var selector in controller.Selectors) selector.AttributeRouteModel = route;

                // Complex parameters without a binding attribute are read from the JSON body.
                foreach (var parameter in controller.Actions.SelectMany(a => a.Parameters)
                             .Where(p => p.BindingInfo?.BindingSource == null && !TypeDescriptor.GetConverter(p.ParameterType).CanConvertFrom(typeof(string))))
                    parameter.BindingInfo = BindingInfo.GetBindingInfo([new FromBodyAttribute()]);
            }
        }
    }

    /// <summary>Wraps results as { StatusCode, Data, Succeeded, Errors }; file and other results pass through.</summary>
    internal sealed class UnifyResultFilter(ILogger<UnifyResultFilter> logger) : IAsyncActionFilter
    {
        public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
        {
            var executed = await next();
            if (executed.Exception != null && !executed.ExceptionHandled)
            {
                logger.LogError(executed.Exception, "{Action} failed", context.ActionDescriptor.DisplayName);
                executed.Result = Envelope(StatusCodes.Status500InternalServerError, null, false, executed.Exception.Message);
                executed.ExceptionHandled = true;
            }
            else if (executed.Result is ObjectResult or EmptyResult)
            {
                executed.Result = Envelope(StatusCodes.Status200OK, (executed.Result as ObjectResult)?.Value, true, null);
            }
        }

        /// <summary>
        /// Furion's RESTfulResult also carries Extras and Timestamp, which this envelope leaves
        /// out.
        /// </summary>
        private static ObjectResult Envelope(int statusCode, object? data, bool succeeded, object? errors) =>
            new(new { StatusCode = statusCode, Data = data, Succeeded = succeeded, Errors = errors }) { StatusCode = statusCode };
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class DynamicApiMvcBuilderExtensions
    {
        /// <summary>Adds the IDynamicApiController classes of App.Assemblies as controllers and wraps their results.</summary>
        public static IMvcBuilder AddInjectWithUnifyResult(this IMvcBuilder builder)
        {
            var parts = builder.PartManager.ApplicationParts;
            foreach (var assembly in App.Assemblies.Where(a => !parts.OfType<AssemblyPart>().Any(p => p.Assembly == a)))
                parts.Add(new AssemblyPart(assembly));
            foreach (var provider in builder.PartManager.FeatureProviders.OfType<ControllerFeatureProvider>().ToList())
                builder.PartManager.FeatureProviders.Remove(provider);
            builder.PartManager.FeatureProviders.Add(new DynamicApiControllerFeatureProvider());
            return builder.AddMvcOptions(o =>
            {
                o.Conventions.Add(new DynamicApiConvention());
                o.Filters.Add<UnifyResultFilter>();
            });
        }
    }
}

namespace Microsoft.AspNetCore.Builder
{
    public static class DynamicApiApplicationBuilderExtensions
    {
        // Nothing in the program depends on what this would mount, so it adds nothing.
        public static IApplicationBuilder UseInject(this IApplicationBuilder app, string routePrefix) => app;
    }
}
