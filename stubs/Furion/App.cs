// Stands in for the Furion framework: application host, global services and startup scanning.
using System.Reflection;
using System.Runtime.CompilerServices;
using Furion.DependencyInjection;
using Furion.Logging;
using Mapster;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Furion;

/// <summary>Options for <see cref="Serve.Run"/>.</summary>
public sealed class RunOptions
{
    public static RunOptions Default => new();

    internal string[] Args { get; private set; } = [];

    public RunOptions WithArgs(string[] args)
    {
        Args = args;
        return this;
    }
}

/// <summary>Builds and runs the web application.</summary>
public static class Serve
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Run(RunOptions options)
    {
        // The caller is the program's entry assembly, also when a test host runs the entry point.
        var entry = Assembly.GetCallingAssembly();
        var builder = WebApplication.CreateBuilder(options.Args);
        App.Configuration = builder.Configuration;
        App.WebHostEnvironment = builder.Environment;

        var assemblies = new List<Assembly> { entry };
        var publishType = entry.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(ISingleFilePublish).IsAssignableFrom(t));
        if (publishType != null)
        {
            var publish = (ISingleFilePublish)Activator.CreateInstance(publishType)!;
            assemblies.AddRange(publish.IncludeAssemblyNames().Select(Assembly.Load));
            assemblies.AddRange(publish.IncludeAssemblies());
        }
        App.Assemblies = assemblies;
        var types = assemblies.SelectMany(a => a.GetTypes()).Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters).ToList();

        foreach (var type in types)
        {
            ServiceLifetime? lifetime = typeof(ISingleton).IsAssignableFrom(type) ? ServiceLifetime.Singleton
                : typeof(IScoped).IsAssignableFrom(type) ? ServiceLifetime.Scoped : null;
            if (lifetime == null) continue;
            builder.Services.Add(new ServiceDescriptor(type, type, lifetime.Value));
            // Each service interface resolves the same instance as the class; the framework's markers are skipped.
            foreach (var service in type.GetInterfaces().Where(i => i.Assembly != typeof(App).Assembly))
                builder.Services.Add(new ServiceDescriptor(service, sp => sp.GetRequiredService(type), lifetime.Value));
        }

        var startups = types.Where(t => t.IsSubclassOf(typeof(AppStartup))).Select(t => Activator.CreateInstance(t)!).ToList();
        foreach (var startup in startups)
            Invoke(startup, "ConfigureServices", _ => builder.Services);
        TypeAdapterConfig.GlobalSettings.Scan(assemblies.ToArray());

        var app = builder.Build();
        App.RootServices = app.Services;
        Log.Factory = app.Services.GetRequiredService<ILoggerFactory>();
        // The host's factory is disposed with the host; later static logging goes to the console again.
        app.Lifetime.ApplicationStopped.Register(() => Log.Factory = Log.Standalone);
        foreach (var startup in startups)
            Invoke(startup, "Configure", type => type.IsInstanceOfType(app) ? app
                : type.IsInstanceOfType(app.Environment) ? app.Environment : app.Services.GetRequiredService(type));
        app.Run();
    }

    private static void Invoke(object target, string name, Func<Type, object> resolve)
    {
        var method = target.GetType().GetMethod(name);
        method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Select(p => resolve(p.ParameterType)).ToArray(), null);
    }
}

/// <summary>Global access to the running application.</summary>
public static class App
{
    public static IConfiguration Configuration { get; internal set; }

    public static IEnumerable<Assembly> Assemblies { get; internal set; }

    public static IWebHostEnvironment WebHostEnvironment { get; internal set; }

    /// <summary>The built application's root provider.</summary>
    public static IServiceProvider RootServices { get; internal set; }

    /// <summary>Resolves from a new scope that is left open, so scoped services keep working after the call.</summary>
    public static T GetService<T>() where T : class => RootServices.CreateScope().ServiceProvider.GetService<T>();
}

/// <summary>Base of the startup classes; their ConfigureServices and Configure are called by reflection.</summary>
public abstract class AppStartup
{
}

/// <summary>Names the assemblies the application scans besides the entry assembly.</summary>
public interface ISingleFilePublish
{
    string[] IncludeAssemblyNames();

    Assembly[] IncludeAssemblies();
}
