/*
 * Once per process start, ten seconds after launch, deletes local orders that were created more
 * than seven days ago, are already uploaded, and have no Unfinish status bit set.
 */
using Furion.DependencyInjection;
using Furion.DatabaseAccessor;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;

namespace FenroRix.BrideTro.Application.Tasks;


/// <summary>
/// 过期订单清理，保留七天
/// </summary>
[AltetroBackgroundTask]
public class OrderClearTask : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await Task.Delay(10000, stoppingToken);

        // The repository is resolved from a scope created for this run rather than from the root
        // provider.
        await Scoped.CreateAsync(async (factory, scope) =>
        {
            var repository = scope.ServiceProvider.GetService<IRepository<StoreOrder>>();
            // The cutoff uses the same ToTimeStamp conversion that fills CreatedTimeStamp, so
            // orders stamped before the moment seven days ago qualify.
            var time = UtilEx.ToTimeStamp(DateTimeOffset.Now.AddDays(-7));
            // Only orders with none of the status bits in mask Unfinish set, and already uploaded, are
            // deleted.
            var orders = await repository.Where(a => a.CreatedTimeStamp < time)
            .Where(a => ((int)a.OrderStatus & (int)StoreOrderStatus.Unfinish) == 0)
            .Where(a => a.Uploaded).ToListAsync(stoppingToken);

            await repository.DeleteAsync(orders!);
            await repository.SaveNowAsync(stoppingToken);
        });
    }
}
