// Stands in for the Furion framework: entities, the scanned DbContext base and repositories over EF Core.
using System.Linq.Expressions;
using System.Reflection;
using Furion;
using Furion.DatabaseAccessor;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;

namespace Furion.DatabaseAccessor
{
    /// <summary>Marks an entity type; AppDbContext adds every such class to its model.</summary>
    public interface IEntity
    {
    }

    public abstract class Entity<TKey> : IEntity
    {
        public TKey Id { get; set; }

        public DateTimeOffset CreatedTime { get; set; }

        public DateTimeOffset? UpdatedTime { get; set; }
    }

    /// <summary>
    /// In Furion DbProvider is a static class of provider-name string constants; here it is an enum
    /// whose only member is Sqlite.
    /// </summary>
    public enum DbProvider
    {
        Sqlite
    }

    /// <summary>Names the connection string (ConnectionStrings:{name}) and the provider of a context.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AppDbContextAttribute(string connectionName, DbProvider provider) : Attribute
    {
        public string ConnectionName { get; } = connectionName;

        public DbProvider Provider { get; } = provider;
    }

    /// <summary>A context whose model holds every non-abstract IEntity class of App.Assemblies.</summary>
    public abstract class AppDbContext<TDbContext>(DbContextOptions<TDbContext> options) : DbContext(options)
        where TDbContext : DbContext
    {
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            foreach (var type in App.Assemblies.SelectMany(a => a.GetTypes())
                         .Where(t => t.IsClass && !t.IsAbstract && typeof(IEntity).IsAssignableFrom(t)))
                modelBuilder.Entity(type);
        }
    }

    /// <summary>Entity access over the scope's DbContext; queries track unless told otherwise.</summary>
    public interface IRepository<TEntity> where TEntity : class, IEntity
    {
        DbSet<TEntity> Entities { get; }

        IQueryable<TEntity> AsQueryable();

        IQueryable<TEntity> Where(Expression<Func<TEntity, bool>> predicate);

        Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate);

        TEntity? FirstOrDefault(Expression<Func<TEntity, bool>> predicate, bool tracking = true);

        Task<TEntity?> FindOrDefaultAsync(object key);

        /// <summary>Adds without saving.</summary>
        Task InsertAsync(TEntity entity);

        Task InsertNowAsync(TEntity entity);

        void InsertNow(TEntity entity);

        /// <summary>Removes without saving.</summary>
        Task DeleteAsync(TEntity entity);

        /// <summary>Removes without saving.</summary>
        Task DeleteAsync(List<TEntity> entities);

        Task DeleteNowAsync(List<TEntity> entities);

        Task<int> SaveNowAsync(CancellationToken cancellationToken = default);

        int SaveNow();
    }

    internal sealed class EFCoreRepository<TEntity>(DbContext context) : IRepository<TEntity> where TEntity : class, IEntity
    {
        public DbSet<TEntity> Entities => context.Set<TEntity>();

        public IQueryable<TEntity> AsQueryable() => Entities;

        public IQueryable<TEntity> Where(Expression<Func<TEntity, bool>> predicate) => Entities.Where(predicate);

        public Task<TEntity?> FirstOrDefaultAsync(Expression<Func<TEntity, bool>> predicate) => Entities.FirstOrDefaultAsync(predicate);

        public TEntity? FirstOrDefault(Expression<Func<TEntity, bool>> predicate, bool tracking = true) =>
            (tracking ? Entities : Entities.AsNoTracking()).FirstOrDefault(predicate);

        public Task<TEntity?> FindOrDefaultAsync(object key) => Entities.FindAsync(key).AsTask();

        public Task InsertAsync(TEntity entity) => Entities.AddAsync(entity).AsTask();

        public Task InsertNowAsync(TEntity entity)
        {
            Entities.Add(entity);
            return context.SaveChangesAsync();
        }

        public void InsertNow(TEntity entity)
        {
            Entities.Add(entity);
            context.SaveChanges();
        }

        public Task DeleteAsync(TEntity entity)
        {
            Entities.Remove(entity);
            return Task.CompletedTask;
        }

        public Task DeleteAsync(List<TEntity> entities)
        {
            Entities.RemoveRange(entities);
            return Task.CompletedTask;
        }

        public Task DeleteNowAsync(List<TEntity> entities)
        {
            Entities.RemoveRange(entities);
            return context.SaveChangesAsync();
        }

        public Task<int> SaveNowAsync(CancellationToken cancellationToken = default) => context.SaveChangesAsync(cancellationToken);

        public int SaveNow() => context.SaveChanges();
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class DatabaseAccessorServiceCollectionExtensions
    {
        private static string migrationAssemblyName;

        /// <summary>Runs <paramref name="configure"/> (which adds the contexts) and registers IRepository&lt;&gt; as scoped.</summary>
        public static IServiceCollection AddDatabaseAccessor(this IServiceCollection services, Action<IServiceCollection> configure, string migrationAssemblyName)
        {
            DatabaseAccessorServiceCollectionExtensions.migrationAssemblyName = migrationAssemblyName;
            configure(services);
            return services.AddScoped(typeof(IRepository<>), typeof(EFCoreRepository<>));
        }

        /// <summary>Pools the Sqlite context named by its [AppDbContext]; repositories use it as the scope's DbContext.</summary>
        public static IServiceCollection AddDbPool<TDbContext>(this IServiceCollection services) where TDbContext : DbContext
        {
            var attribute = typeof(TDbContext).GetCustomAttribute<AppDbContextAttribute>()!;
            var migrations = migrationAssemblyName;
            // The attribute's Provider is ignored: every context gets UseSqlite, with the
            // connection string read from App.Configuration when the pool builds its options.
            services.AddDbContextPool<TDbContext>(o => o.UseSqlite(App.Configuration.GetConnectionString(attribute.ConnectionName),
                b => b.MigrationsAssembly(migrations)));
            // Every context added here resolves as the scope's plain DbContext, so repositories
            // use the last one added; Furion keeps several contexts apart through locator types.
            return services.AddScoped<DbContext>(sp => sp.GetRequiredService<TDbContext>());
        }
    }
}
