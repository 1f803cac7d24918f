/*
 * Runs once at startup, five seconds after launch, and reads the saved app settings. If no store
 * id is set, it opens the local settings page through the shell. If a store id is set, it fetches
 * that store's context from the server, saves it, and pulls the server's orders into the local
 * StoreOrder table. It then publishes the store id, the context and the voice setting to
 * GlobalData. If the remote calls fail, the failure is logged and the locally saved context is
 * published instead.
 */
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Application.Dtos;
using FenroRix.BrideTro.Core;

using Furion.Logging.Extensions;

using Mapster;

using Microsoft.Extensions.Hosting;

using System.Diagnostics;

namespace FenroRix.BrideTro.Application;


[AltetroBackgroundTask]
internal class StartUpTask : BackgroundService
{

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // The delay uses stoppingToken, so a host shutdown during the wait ends the task before
        // any setting is read.
        await Task.Delay(5000, stoppingToken);
        var service = Furion.App.GetService<ISystemService>();
        var settings = await service.GetAppSettingAsync();
        var storeId = settings.FirstOrDefault(a => a.Type == ClientSettingType.StoreId)?.Data;
        var contextSetting = settings.FirstOrDefault(a => a.Type == ClientSettingType.DataContext);
        var context = contextSetting?.Data.ToObject<ContextDataDto>();
        var voiceSetting = settings.FirstOrDefault(a => a.Type == ClientSettingType.VoiceSetting)?.Data.ToObject<VoiceNotificationSetting>();
        if (context != null)
        {
            // Stock is cleared on the locally saved context; if the server fetch succeeds, this
            // object is replaced by the fetched one.
            context.Stock = null;
        }
        if (storeId.IsEmpty())
        {
            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo("http://localhost:5400/pages/setting.html")
                {
                    UseShellExecute = true
                };
                Process.Start(processStartInfo);
            }
            catch (Exception ex)
            {
                $"打开配置页面错误：{ex}".LogError();
            }
        }
        else
        {
            try
            {
                // Guid.Parse throws on a store id that is not a Guid; the catch below logs the
                // error, and the later TryParse then skips SetStoreId.
                var serverConfig = await RequestHelper.GetContextDataAsync(Guid.Parse(storeId));
                if (settings.FirstOrDefault(a => a.Type == ClientSettingType.DataContext) == null)
                {
                    _ = new AppSetting
                    {
                        Id = Guid.NewGuid(),
                        Type = ClientSettingType.DataContext
                    };
                }

                await service.SaveContextDataAsync(serverConfig);
                context = serverConfig;
                // Order sync runs only after the fetched context is saved, and any failure in it
                // is logged by the same catch without undoing that save.
                await SyncServerOrdersAsync();
            }
            catch (Exception ex)
            {
                $"远程服务错误：{ex}".LogError();
            }

            // Runs even when the remote fetch above failed, so the store id (when it is a Guid) and
            // the locally saved context and voice setting are still published.
            if (Guid.TryParse(storeId, out var id))
            {
                GlobalData.SetStoreId(id);
            }
            GlobalData.SetContext(context);
            GlobalData.SetVoiceSetting(voiceSetting);
        }

        // Copies server orders into the local table: an order with an unknown Id is inserted as
        // already uploaded, and a known order only gains the server goods whose Id it lacks.
        async Task SyncServerOrdersAsync()
        {
            var repo = Furion.App.GetService<Furion.DatabaseAccessor.IRepository<StoreOrder>>();
            // storeId is known to be non-empty here because SyncServerOrdersAsync is only called
            // from the else branch.
            var orders = (await RequestHelper.GetOrdersAsync(Guid.Parse(storeId!)));
            foreach (var dto in orders)
            {
                var order = dto.Adapt<StoreOrder>();
                var data = await repo.FindOrDefaultAsync(order.Id);
                if (data == null)
                {
                    order.Uploaded = true;
                    // CreatedTimeStamp is filled from CreatedTime because the clean-up task
                    // filters orders by CreatedTimeStamp.
                    order.CreatedTimeStamp = order.CreatedTime.ToTimeStamp();
                    await repo.InsertAsync(order);
                    await repo.SaveNowAsync();
                    continue;
                }

                var localDto = data.Data.ToObject<StoreOrderDto>();
                // The merge keeps every local good and appends the missing ones; for example,
                // local goods A,B with server goods B,C give A,B,C.
                dto.Goods.ForEach((StoreOrderGoodDto good) => // 检查本地商品是否存在
                {
                    if (localDto.Goods.FirstOrDefault(a => a.Id == good.Id) != null)
                    {
                        return;
                    }

                    localDto.Goods.Add(good);
                });

                data.Data = localDto.ToJson();
                await repo.SaveNowAsync();
            }
        }
    }
}
