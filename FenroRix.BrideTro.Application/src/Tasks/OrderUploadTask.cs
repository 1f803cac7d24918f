/*
 * Retries uploads that failed earlier: five seconds after start and then every minute, it reads
 * the WriteFailOrder records oldest first. For each record it uploads the referenced StoreOrder's
 * data and marks that order uploaded. Records whose upload succeeded, or whose order no longer
 * exists, are deleted in one batch; failed records stay for the next pass.
 */
using Furion.DependencyInjection;
using Furion.DatabaseAccessor;
using Furion.Logging.Extensions;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;

namespace FenroRix.BrideTro.Application.Tasks;


[AltetroBackgroundTask]
public class OrderUploadTask : BackgroundService
{
    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        await Task.Delay(5000, stoppingToken);

        // The loop ends only when the delay below throws on shutdown; errors from a pass are
        // logged, so the next minute retries.
        while (true)
        {
            try
            {
                await UploadAsync();
            }
            catch (Exception ex)
            {
                $"重新上传失败：{ex}".LogError();
            }

            await Task.Delay(60000, stoppingToken);
        }
    }

    private async Task UploadAsync()
    {
        await Scoped.CreateAsync(async (factory, scope) =>
        {
            var repo = scope.ServiceProvider.GetService<IRepository<WriteFailOrder>>();
            var orders = await repo.Entities.OrderBy(a => a.CreatedTimeStamp).ToListAsync();
            if (orders.Count == 0)
            {
                return;
            }

            var repoOrder = scope.ServiceProvider.GetService<IRepository<StoreOrder>>();
            var deleteRecord = new List<WriteFailOrder>();
            foreach (var item in orders)
            {
                var order = await repoOrder.FirstOrDefaultAsync(a => a.Id == item.OrderId);
                // A record whose order is gone has nothing left to upload.
                if (order == null)
                {
                    deleteRecord.Add(item);
                    continue;
                }

                var dto = order.Data.ToObject<StoreOrderDto>();
                try
                {
                    // Uploaded is saved for each order before its record is queued, so a later
                    // failure in the same pass does not lose earlier successes.
                    await RequestHelper.UploadOrderAsync(dto);
                    order.Uploaded = true;
                    await repoOrder.SaveNowAsync();
                    deleteRecord.Add(item);
                }
                catch (Exception ex)
                {
                    $"重新上传失败【{item.OrderId}】：{ex}".LogError();
                }
            }

            // Records are removed only for orders that uploaded in this pass or are gone.
            if (deleteRecord.Count > 0)
            {
                // Deletion happens once after the loop, so records are removed only if the whole
                // pass reaches this point.
                await repo.DeleteNowAsync(deleteRecord);
            }
        });
    }
}
