// Stands in for the Furion framework: dependency-injection markers and scope helpers.
using Microsoft.Extensions.DependencyInjection;

namespace Furion.DependencyInjection;

/// <summary>Registered as a singleton, as itself and under its interfaces.</summary>
public interface ISingleton
{
}

/// <summary>Registered as scoped, as itself and under its interfaces.</summary>
public interface IScoped
{
}

/// <summary>Marker without effect here.</summary>
public interface IPrivateDependency
{
}

/// <summary>Runs code in a new scope of the root provider and disposes the scope after it.</summary>
public static class Scoped
{
    public static void Create(Action<IServiceScopeFactory, IServiceScope> handler)
    {
        var factory = App.RootServices.GetRequiredService<IServiceScopeFactory>();
        using var scope = factory.CreateScope();
        handler(factory, scope);
    }

    public static async Task CreateAsync(Func<IServiceScopeFactory, IServiceScope, Task> handler)
    {
        var factory = App.RootServices.GetRequiredService<IServiceScopeFactory>();
        await using var scope = factory.CreateAsyncScope();
        await handler(factory, scope);
    }
}
