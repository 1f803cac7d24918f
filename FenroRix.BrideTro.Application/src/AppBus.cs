/*
 * Handles the in-process event bus events for the store and its orders, then republishes each on a
 * RedisBus channel. Each event is first checked against GlobalData: against the bound store id, or
 * for OrderInfoChange against this client's id. Order events map the payload dto to a StoreOrder
 * and skip orders already stored as Settled. They then hand off to SaveOrderNewAsync, which
 * serializes writes per order id through a shared dictionary of lock objects. Server-sourced saves
 * merge with the stored JSON copy through MergeLocalDto and StatusHandle, while source 1
 * overwrites status and data.
 */
using System.Collections.Concurrent;
using Furion;
using Furion.DatabaseAccessor;
using Furion.DependencyInjection;
using Furion.EventBus;
using Furion.Logging.Extensions;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Mapster;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace FenroRix.BrideTro.Application;

/// <summary>
/// 事件总线，必须继承IEventSubscriber，且为单例服务
/// </summary>
public class AppBus : IEventSubscriber, ISingleton
{
    private readonly ILogger<AppBus> _logger;

    /// <inheritdoc />
    public AppBus(ILogger<AppBus> logger)
    {
        _logger = logger;
    }

    /// <summary>
    /// 门店变更
    /// </summary>
    [EventSubscribe(EventBusType.StoreInfoChange)]
    public async Task StoreInfoChange(EventHandlerExecutingContext context)
    {
        // The payload is unboxed straight to Guid, so a payload of any other type throws before
        // the store check runs.
        var storeId = (Guid)context.Source.Payload;
        // Only the store this process is bound to reacts; changes for other stores are dropped
        // silently.
        if (GlobalData.StoreId != storeId)
        {
            return;
        }

        // The fresh context is saved and applied to GlobalData before it is published, so the
        // Redis message goes out only after the local update has been awaited.
        var contextData = await RequestHelper.GetContextDataAsync(storeId);
        await App.GetService<ISystemService>().SaveContextDataAsync(contextData);
        GlobalData.SetContext(contextData);
        await RedisBus.StoreInfo.PublishAsync(contextData);
    }

    /// <summary>
    /// 订单信息变更
    /// </summary>
    [EventSubscribe(EventBusType.OrderInfoChange)]
    public async Task OrderInfoChange(EventHandlerExecutingContext context)
    {
        var dto = (StoreOrderDto)context.Source.Payload!;
        // ServiceOrderChange stamps this client's id into PublishId before publishing to
        // RedisBus.OrderInfo, and an event carrying that same id is skipped here.
        if (dto.PublishId == GlobalData.ClientId)
        {
            return;
        }

        var order = dto.Adapt<StoreOrder>();
        await Scoped.CreateAsync(async (factory, scope) =>
        {
            // Only the first failure record found for this order is removed before the upload is
            // retried. A new record is inserted below if the upload fails again.
            var repo = scope.ServiceProvider.GetService<IRepository<WriteFailOrder>>();
            var failRecord = await repo.FirstOrDefaultAsync(a => a.OrderId == order.Id);
            if (failRecord != null)
            {
                await repo.DeleteAsync(failRecord);
                await repo.SaveNowAsync();
            }

            try
            {
                await RequestHelper.UploadOrderAsync(dto);
                // The outcome of the upload is kept on the mapped order, and SaveOrderNewAsync
                // later copies it onto the stored row.
                order.Uploaded = true;
            }
            catch (Exception e)
            {
                // A failed upload is logged and recorded rather than rethrown, so the order is
                // still saved locally below.
                _logger.LogError($"订单上传错误【{dto.Id}， 日流水号: {dto.DayNo}】：" + e.Message);
                order.Uploaded = false;
                await repo.InsertAsync(new WriteFailOrder()
                {
                    Id = Guid.NewGuid(),
                    OrderId = order.Id,
                    CreatedTimeStamp = DateTimeOffset.Now.ToTimeStamp()
                });
                await repo.SaveNowAsync();
            }
        });

        // Source 1 makes SaveOrderNewAsync overwrite the stored status and JSON with this dto
        // instead of merging it with the local copy.
        await SaveOrderNewAsync(order, dto, 1);
    }

    /// <summary>
    /// 服务端订单变更
    /// </summary>
    [EventSubscribe(EventBusType.ServiceOrderChange)]
    public async Task ServiceOrderChange(EventHandlerExecutingContext context)
    {
        var dto = (StoreOrderDto)context.Source.Payload!;
        if (GlobalData.StoreId != dto.StoreId)
        {
            return;
        }

        var order = dto.Adapt<StoreOrder>();
        // Used only for the Settled check. A null result, meaning an order never stored here, does
        // not match the pattern below, so new orders go on to be saved.
        var storedOrder = GetOrder(order.Id);
        if (storedOrder is { OrderStatus: StoreOrderStatus.Settled })
        {
            return;
        }

        await SaveOrderNewAsync(order, dto);

        // Set after the save so the stored JSON keeps the incoming PublishId. The published copy
        // carries this client's id for OrderInfoChange to recognize.
        dto.PublishId = GlobalData.ClientId;
        await RedisBus.OrderInfo.PublishAsync(dto);
        $"订单变更 {order.Id}".LogInformation();
    }

    /// <summary>
    /// 服务端订单提交
    /// </summary>
    [EventSubscribe(EventBusType.ServiceOrderSubmit)]
    public async Task ServiceOrderSubmit(EventHandlerExecutingContext context)
    {
        var dto = (StoreOrderDto)context.Source.Payload!;
        if (GlobalData.StoreId != dto.StoreId)
        {
            return;
        }

        var order = dto.Adapt<StoreOrder>();
        var storedOrder = GetOrder(order.Id);
        if (storedOrder is { OrderStatus: StoreOrderStatus.Settled })
        {
            return;
        }

        await SaveOrderNewAsync(order, dto);

        await RedisBus.OrderSubmit.PublishAsync(dto);
        $"订单提交 {order.Id}".LogInformation();
        // The notification plays only after the order has been saved and the submit broadcast.
        AltetroHelper.PlayOrderNotify(dto);
    }

    /// <summary>
    /// 服务端订单支付成功
    /// </summary>
    [EventSubscribe(EventBusType.PaySuccess)]
    public async Task PaySuccess(EventHandlerExecutingContext context)
    {
        var dto = (StoreOrderDto)context.Source.Payload!;
        if (GlobalData.StoreId != dto.StoreId)
        {
            return;
        }

        // A fresh scope gives this handler its own repository, which is disposed when the lambda
        // ends.
        await Scoped.CreateAsync(async (factory, scope) =>
        {
            var repo = scope.ServiceProvider.GetService<IRepository<StoreOrder>>();
            var order = await repo.FirstOrDefaultAsync(a => a.Id == dto.Id);
            // An order never saved here has nothing to mark; the payment is still broadcast.
            if (order == null)
            {
                return;
            }

            // Marking the order Settled makes later ServiceOrderChange and ServiceOrderSubmit
            // events for it be ignored.
            order.OrderStatus = StoreOrderStatus.Settled;
            // A missing PayTime is stored as 0.
            order.PayTimeStamp = dto.PayTime?.ToTimeStamp() ?? 0;
            await repo.SaveNowAsync();
        });

        await RedisBus.PaySuccess.PublishAsync(dto);
        $"订单支付完成 {dto.Id}".LogInformation();
    }

    /// <summary>
    /// 商城订单接单成功
    /// </summary>
    [EventSubscribe(EventBusType.ConfirmOrder)]
    public async Task ConfirmOrder(EventHandlerExecutingContext context)
    {
        // Confirm and finish events are forwarded with no store check and no local write.
        await RedisBus.ConfirmOrder.PublishAsync((Guid)context.Source.Payload);
    }

    /// <summary>
    /// 完成订单
    /// </summary>
    [EventSubscribe(EventBusType.FinishOrder)]
    public async Task FinishOrder(EventHandlerExecutingContext context)
    {
        await RedisBus.FinishOrder.PublishAsync((Guid)context.Source.Payload);
    }

    /// <summary>
    /// Inserts the order with derived timestamps when it is absent. Otherwise it updates the stored
    /// row in place: HandleLocalDto keeps the stored status while an Eating order receives an
    /// unordered update, and in other cases the dto JSON replaces the stored data.
    /// </summary>
    private async Task SaveOrderAsync(StoreOrder order, StoreOrderDto dto)
    {
        await Scoped.CreateAsync(async (factory, scope) =>
        {
            var repo = scope.ServiceProvider.GetService<IRepository<StoreOrder>>();
            var dbOrder = await repo.FirstOrDefaultAsync(a => a.Id == order.Id);
            if (dbOrder == null)
            {
                order.CreatedTimeStamp = order.CreatedTime.ToTimeStamp();
                order.PayTimeStamp = dto.PayTime?.ToTimeStamp() ?? 0;
                await repo.InsertNowAsync(order);
                return;
            }

            dbOrder.Uploaded = order.Uploaded;
            dbOrder.UpdatedTime = DateTimeOffset.Now;
            // The ??= operator fills the staff ids only while the stored row lacks them, so the
            // first staff recorded on an order is kept.
            dbOrder.StaffId ??= order.StaffId;
            dbOrder.AccountStaffId ??= order.AccountStaffId;
            dbOrder.PayTimeStamp = dto.PayTime?.ToTimeStamp() ?? 0;
            // Applies when the stored order is Eating and the incoming status shares a bit with
            // UnOrdered.
            // The stored status and local details are kept.
            if (dbOrder.OrderStatus == StoreOrderStatus.Eating && ((int)order.OrderStatus & (int)StoreOrderStatus.UnOrdered) > 0)
            {
                HandleLocalDto(dbOrder, dto);
            }
            else
            {
                // An Ordering incoming status never overwrites the status carried in the dto.
                if (order.OrderStatus != StoreOrderStatus.Ordering)
                {
                    dto.OrderStatus = order.OrderStatus;
                }

                dbOrder.Data = dto.ToJson();
            }

            await repo.SaveNowAsync();
        });
    }

    /// <summary>
    /// Static, so every handler call shares it. Keying by order id lets saves of different orders
    /// run in parallel while saves of one order run one at a time.
    /// </summary>
    private static ConcurrentDictionary<Guid, object> _lockInstance = new ConcurrentDictionary<Guid, object>();

    private static object GetLockObject(Guid orderId)
    {
        if (_lockInstance.TryGetValue(orderId, out var obj))
        {
            return obj;
        }

        obj = new object();
        // If another thread added an object for this id in between, GetOrAdd returns that object
        // instead, so every caller locks the same instance.
        return _lockInstance.GetOrAdd(orderId, obj);
    }

    /// <summary>
    /// The work runs synchronously because a lock body cannot await, so the returned task is
    /// already complete. Save errors are logged inside the lock and not passed to the caller.
    /// </summary>
    private Task SaveOrderNewAsync(StoreOrder order, StoreOrderDto dto, int source = 0)
    {
        Scoped.Create((factory, scope) =>
        {
            lock (GetLockObject(order.Id))
            {
                try
                {
                    var repo = scope.ServiceProvider.GetService<IRepository<StoreOrder>>();
                    var dbOrder = repo.FirstOrDefault(a => a.Id == order.Id);
                    if (dbOrder == null)
                    {
                        // CreatedTimeStamp is derived from the mapped CreatedTime only on first
                        // insert, and later saves never change it.
                        order.CreatedTimeStamp = order.CreatedTime.ToTimeStamp();
                        order.PayTimeStamp = dto.PayTime?.ToTimeStamp() ?? 0;
                        repo.InsertNow(order);
                        return;
                    }

                    dbOrder.Uploaded = order.Uploaded;
                    dbOrder.UpdatedTime = DateTimeOffset.Now;
                    dbOrder.StaffId ??= order.StaffId;
                    dbOrder.AccountStaffId ??= order.AccountStaffId;
                    dbOrder.PayTimeStamp = dto.PayTime?.ToTimeStamp() ?? 0;
                    if (source == 0)
                    {
                        // Source 0 is a server update: MergeLocalDto reconciles it with the stored
                        // JSON rather than taking it as-is.
                        MergeLocalDto(dbOrder, dto);
                    }
                    else
                    {
                        dbOrder.OrderStatus = dto.OrderStatus;
                        dbOrder.Data = dto.ToJson();
                    }

                    repo.SaveNow();
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "订单保存出现错误");
                }
            }
        });

        return Task.CompletedTask;
    }

    private void MergeLocalDto(StoreOrder dbOrder, StoreOrderDto dto)
    {
        // The stored JSON is the local copy that the incoming dto is reconciled against.
        var localOrder = dbOrder.Data.ToObject<StoreOrderDto>();
        // StatusHandle must run first so the status written into the dto is the reconciled one.
        StatusHandle(localOrder, dto);
        // Submit time, day number and staff come from the local copy, so the values sent by the
        // server for these are ignored.
        dto.SubmitTime = localOrder.SubmitTime;
        dto.DayNo = localOrder.DayNo;
        dto.StaffId = localOrder.StaffId;
        dto.StaffName = localOrder.StaffName;

        // Server items come first, in server order, and local-only items follow. For example, if
        // the server has A and B, the local copy has B with a Statistic bit and C, and
        // DeleteGoodIds holds C, the result is server A, then local B.
        var goods = new List<StoreOrderGoodDto>();
        dto.Goods?.ForEach(good =>
        {
            var localGood = localOrder.Goods?.FirstOrDefault(a => a.Id == good.Id);
            // A server item is used unless the local copy has a status sharing a bit with
            // Statistic. In that case the local item wins.
            if (localGood == null || ((int)localGood.Status & (int)StoreOrderGoodStatus.Statistic) == 0)
            {
                goods.Add(good);
                return;
            }

            goods.Add(localGood);
        });
        localOrder.Goods?.ForEach(good =>
        {
            // With no delete list nothing is dropped, because the null case falls to false.
            if (dto.DeleteGoodIds?.Contains(good.Id.Value) ?? false)
            {
                return;
            }

            // Items already taken in the server pass are not added a second time.
            if (goods.FirstOrDefault(a => a.Id == good.Id) != null)
            {
                return;
            }

            goods.Add(good);
        });
        // When the local status shares a bit with Ordered, pending items are settled: Ordering
        // becomes Ordered and Canceling becomes Returned.
        if (((int)localOrder.OrderStatus & (int)StoreOrderStatus.Ordered) > 0)
        {
            // The rewrite changes the item objects in the merged list, whether they came from the
            // server copy or the local copy.
            goods.ForEach(good =>
            {
                if (good.Status == StoreOrderGoodStatus.Ordering)
                {
                    good.Status = StoreOrderGoodStatus.Ordered;
                }
                else if (good.Status == StoreOrderGoodStatus.Canceling)
                {
                    good.Status = StoreOrderGoodStatus.Returned;
                }
            });
        }

        dto.Goods = goods;
        dbOrder.Data = dto.ToJson();
    }

    /// <summary>
    /// Resolves the status on both copies so they end up equal. If the server status is in mask
    /// UnOrdered, a local status in mask Ordered wins. If both are in mask Ordered, the higher value
    /// wins. In every other case the server status wins.
    /// </summary>
    private void StatusHandle(StoreOrderDto localOrder, StoreOrderDto serviceOrder)
    {
        if (localOrder.OrderStatus == serviceOrder.OrderStatus)
        {
            return;
        }

        // A server status that shares bits with both UnOrdered and Ordered is handled by this
        // first branch.
        if (((int)serviceOrder.OrderStatus & (int)StoreOrderStatus.UnOrdered) > 0)
        {
            if (((int)localOrder.OrderStatus & (int)StoreOrderStatus.Ordered) > 0)
            {
                serviceOrder.OrderStatus = localOrder.OrderStatus;
            }
            else
            {
                localOrder.OrderStatus = serviceOrder.OrderStatus;
            }
        }
        else if (((int)serviceOrder.OrderStatus & (int)StoreOrderStatus.Ordered) > 0)
        {
            if (((int)localOrder.OrderStatus & (int)StoreOrderStatus.Ordered) > 0)
            {
                // Enum comparison uses the underlying integer values, so the local copy moves only
                // to a numerically higher server status.
                if (serviceOrder.OrderStatus > localOrder.OrderStatus)
                {
                    localOrder.OrderStatus = serviceOrder.OrderStatus;
                }
                else
                {
                    serviceOrder.OrderStatus = localOrder.OrderStatus;
                }
            }
            else
            {
                localOrder.OrderStatus = serviceOrder.OrderStatus;
            }
        }
        else
        {
            localOrder.OrderStatus = serviceOrder.OrderStatus;
        }
    }

    private StoreOrder GetOrder(Guid id)
    {
        // Returns null when no row has this id.
        return App.GetService<IRepository<StoreOrder>>().FirstOrDefault(a => a.Id == id, false);
    }

    internal static void HandleLocalDto(StoreOrder dbOrder, StoreOrderDto dto)
    {
        var localOrder = dbOrder.Data.ToObject<StoreOrderDto>();
        // The status column of the stored row wins over both the incoming status and the status
        // inside the stored JSON.
        dto.OrderStatus = dbOrder.OrderStatus;
        dto.SubmitTime = localOrder.SubmitTime;
        dto.DayNo = localOrder.DayNo;
        dto.StaffId = localOrder.StaffId;
        dto.StaffName = localOrder.StaffName;

        dto.Goods.ForEach(good =>
        {
            var localGood = localOrder.Goods.FirstOrDefault(a => a.Id == good.Id);
            if (localGood == null)
            {
                // Server items unknown locally are appended to the local list, which becomes the
                // stored goods.
                localOrder.Goods.Add(good);
            }
            else
            {
                // An item already Handling locally is not set back to Ordering by the server copy.
                if (localGood.Status == StoreOrderGoodStatus.Handling && good.Status == StoreOrderGoodStatus.Ordering)
                {
                    good.Status = StoreOrderGoodStatus.Handling;
                }
            }
        });
        // Removals are collected first because List.ForEach throws if the list is changed while it
        // iterates.
        var removes = new List<StoreOrderGoodDto>();
        localOrder.Goods.ForEach(good =>
        {
            // Local items that are still Ordering and missing from the server copy are dropped.
            // Items in any other status are kept.
            if (good.Status != StoreOrderGoodStatus.Ordering)
            {
                return;
            }

            if (dto.Goods.FirstOrDefault(a => a.Id == good.Id) != null)
            {
                return;
            }

            removes.Add(good);
        });
        removes.ForEach(a =>
        {
            localOrder.Goods.Remove(a);
        });
        // The merged local goods are what is stored.
        dto.Goods = localOrder.Goods;
        dbOrder.Data = dto.ToJson();
    }
}
