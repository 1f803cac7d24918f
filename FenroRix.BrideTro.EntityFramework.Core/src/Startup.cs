/*
 * Registers a SQLite-backed EF Core context with Furion's database accessor, naming the assembly
 * that holds its migrations, then brings the database schema up to date when the app is
 * configured.
 */
using Furion;
using Furion.DatabaseAccessor;
using Furion.DependencyInjection;
using Microsoft.AspNetCore.Builder;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace FenroRix.BrideTro.EntityFramework.Core;

[AppDbContext("DeskDbContext", DbProvider.Sqlite)]
public class DeskDbContext(DbContextOptions<DeskDbContext> options) : AppDbContext<DeskDbContext>(options);

public class Startup : AppStartup
{
    public void ConfigureServices(IServiceCollection services)
    {
        services.AddDatabaseAccessor(options =>
        {
            options.AddDbPool<DeskDbContext>();
            #pragma warning disable CS0618
        }, "FenroRix.BrideTro.Database.Migrations");
    }

    public void Configure(IApplicationBuilder app, IHostEnvironment env)
    {
        // The context is resolved inside its own scope because no request scope exists at startup.
        // Migrate creates the database if it is absent and applies any pending migrations.
        Scoped.Create((_, scope) =>
        {
            scope.ServiceProvider.GetRequiredService<DeskDbContext>().Database.Migrate();
        });
    }
}
