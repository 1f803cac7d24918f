/*
 * Handles event-bus messages that print to network printers: a test page, orders of three kinds, a
 * reprint of a stored local order, and a shift handover slip. The handlers take the printer list
 * and store id from GlobalData and either build raw byte commands themselves or hand the order to
 * PrintFactory jobs, with PrintUtil doing the sending. Order printing goes through Print, which
 * chooses printers with GetPrinters and runs one task per printer. Failures are stored with
 * PrintFailHelper. For background printing, Print also forwards matching goods over
 * RedisBus.TagPrintNotify before it waits on all tasks.
 */
using Furion.DatabaseAccessor;
using Furion.DependencyInjection;
using Furion.EventBus;
using Furion.Logging.Extensions;

using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Application.Dtos;
using FenroRix.BrideTro.Core;

using Microsoft.Extensions.Caching.Distributed;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace FenroRix.BrideTro.Application;
public class PrinterBus : IEventSubscriber,ISingleton, IPrivateDependency
{
    private ILogger<PrinterBus> logger;
    private IDistributedCache _cache;
    public PrinterBus(ILogger<PrinterBus> logger, IDistributedCache cache)
    {
        this.logger = logger;
        _cache = cache;
    }

    [EventSubscribe(EventBusType.PrinterTest)]
    public async Task PrinterTest(EventHandlerExecutingContext context)
    {
        var msg = (PrintContentDto<string>)context.Source.Payload;
        // Events for another store are ignored. Until SetStoreId is called, StoreId is the empty
        // Guid.
        if (msg.StoreId != GlobalData.StoreId)
        {
            return;
        }
        // The key is per printer id and lives for 5 seconds, so repeated test events for the same
        // printer within that window are dropped.
        var cacheKey = "printer:test:" + msg.Id;
        var val = _cache.GetString(cacheKey);
        if (val != null)
        {
            return;
        }

        _cache.SetString(cacheKey, "doing", new DistributedCacheEntryOptions
        {
            AbsoluteExpirationRelativeToNow = new TimeSpan(0, 0, 5)
        });
        var printer = GlobalData.Context.Printers.FirstOrDefault(a => a.Id == msg.Id);
        if (printer == null)
        {
            logger.LogError("不存在打印机: {Id}", msg.Id);
            return;
        }

        // Each text line is GBK-encoded and followed by a line break. Two more breaks and a
        // feed-and-cut close the page, and the list is flattened into one byte array when sent.
        List<byte[]> cmds = [
            ("打印机: " + printer.Name).ToGbk(),
            PrintCmd.NextLine(),
            ("内容: " + msg.Content).ToGbk(),
            PrintCmd.NextLine(),
            $"打印时间: {DateTime.Now:yyyy-MM-dd HH:mm:ss}".ToGbk(),
            PrintCmd.NextLine(),
            ("设备IP: " + printer.Ip).ToGbk(),
            PrintCmd.NextLine(2),
            PrintCmd.FeedPaperCutAll()
        ];
        try
        {
            PrintUtil.Send(printer, cmds.SelectMany(a => a).ToArray());
        }
        catch (Exception e)
        {
            // Test-print failures are only logged, never stored as print-failure records.
            logger.LogError($"测试打印错误【ip:{printer.Ip}, port:{printer.Port}】: {e}");
        }
        await Task.CompletedTask;
    }

    [EventSubscribe(EventBusType.PrintOrder)]
    public async Task PrintOrder(EventHandlerExecutingContext context)
    {
        logger.LogInformation("打印订单：" + context.Source.Payload.ToJson());
        // The payload's runtime type picks the generic order and goods types for Print; any other
        // payload type is ignored.
        if(context.Source.Payload is PrintContentDto<StoreOrderDto> storeOrder)
        {
            this.Print<StoreOrderDto, StoreOrderGoodDto>(storeOrder);
        } else if(context.Source.Payload is PrintContentDto<OutOrderDto> outOrder)
        {
            this.Print<OutOrderDto, OutOrderGoodDto>(outOrder);
        }
        else if (context.Source.Payload is PrintContentDto<PlatformOrderDto> platformOrder)
        {
            this.Print<PlatformOrderDto, PlatformOrderGood>(platformOrder);
        }
        await Task.CompletedTask;
    }

    [EventSubscribe(EventBusType.PrintStoreOrder)]
    public async Task PrintStoreOrder(EventHandlerExecutingContext context)
    {
        var msg = (PrintStoreOrderDto)context.Source.Payload;
        // The local order is printed on the receipt printers of the named cashier, as a reprint.
        await Scoped.CreateAsync(async (factory, scope) =>
        {
            // A scope is created so the scoped repository can be resolved from this singleton
            // handler.
            var order = await scope.ServiceProvider.GetService<IRepository<StoreOrder>>().FirstOrDefaultAsync(a => a.Id == msg.OrderId);
            var dto = order.Data.ToObject<StoreOrderDto>();
            // Method Reception makes GetPrinters keep only Front printers, then narrows them by
            // the given cashier name.
            this.Print<StoreOrderDto, StoreOrderGoodDto>(new PrintContentDto<StoreOrderDto>
            {
                StoreId = dto.StoreId,
                StoreName = dto.StoreName,
                DeskName = dto.DeskName,
                StaffName = dto.StaffName,
                Content = dto,
                Mode = PrintMode.Repeat,
                Method = PrintMethod.Reception,
                CashierName = msg.CashierName
            });
        });
    }

    [EventSubscribe(EventBusType.SwitchJob)]
    public async Task SwitchJob(EventHandlerExecutingContext context)
    {
        await Scoped.CreateAsync(async (factory, scope) =>
        {

            $"收到交班消息".LogInformation();
            var dto = (SwitchJobDto)context.Source.Payload;
            
            // Only Normal Front printers get the handover slip.
            var printers = GlobalData.Context.Printers.Where(p => p.Status == PrinterStatus.Normal && p.Type == PrinterType.Front);
            if (!dto.CachierName.IsEmpty())
            {
                // Names are compared case-insensitively, and printers with no cashier name accept
                // any cashier; if the slip has no cashier name, every Normal Front printer is
                // used.
                printers = printers.Where(a => a.Info.CachierName.ToLower() == dto.CachierName.ToLower() || a.Info.CachierName.IsEmpty());
            }

            printers.ToList().ForEach(printer =>
            {
                // Bytes are built per printer because the layout follows that printer's format
                // setting.
                var bytes = dto.GetBytes(printer.Format.ToPrintFormat());
                try
                {
                    PrintUtil.Send(printer, bytes);
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "交班打印错误，即将重试");
                    // Blocks this thread for 2 seconds, then tries exactly once more; a second
                    // failure stores a SwitchJob record holding the slip's JSON.
                    Task.Delay(2000).Wait();
                    try
                    {
                        PrintUtil.Send(printer, bytes);
                    }catch(Exception e2)
                    {
                        logger.LogError(e2, "交班打印二次错误，记录打印失败信息");
                        PrintFailHelper.AddRecordAsync(printer, PrintFailType.SwitchJob, dto.ToJson()).Wait();
                    }
                }
                
            });

            await Task.CompletedTask;

        });
    }

    private void Print<TOrder, TGood>(PrintContentDto<TOrder> content) where TOrder : BaseOrderDto<TGood>  where TGood : BaseOrderGoodDto
    {
        // Select is lazy, so no Task.Run starts here; the per-printer jobs begin only when the
        // sequence is turned into an array at the final WaitAll.
        var tasks = GetPrinters(content).Select(printer => Task.Run(() => {

            try
            {
                // A null job from the factory means nothing is printed for that printer.
                var job = PrintFactory.Create<TOrder, TGood>(printer, content);
                job?.Print();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, $"订单打印错误【{content.Content.DayNo}, {content.Content.GetType().Name}】, 【{printer.Name}, ip:{printer.Ip}, port:{printer.Port}】");

                // The record type follows the content type, e.g. an OutOrderDto gives OutOrder.
                // Content of none of the listed types returns without storing a record.
                var failType = PrintFailType.StoreOrder;
                if (content.Content is OutOrderDto)
                {
                    failType = PrintFailType.OutOrder;
                }
                else if (content.Content is PlatformOrderDto)
                {
                    failType = PrintFailType.PlatformOrder;
                }
                else if (content.Content is SwitchJobDto)
                {
                    failType = PrintFailType.SwitchJob;
                }
                else if (content.Content is not StoreOrderDto)
                {
                    return;
                }

                PrintFailHelper.AddRecordAsync(printer, failType, content.ToJson()).Wait();
            }            

        }));

        // Tag forwarding happens only when Method includes the Background flag and the mode is not
        // PackingLabel.
        if (content.Method.HasFlag(PrintMethod.Background)
            && content.Mode != PrintMode.PackingLabel)
        {
            // Options come from the TagPrint dictionary entry, whose Info is a JSON list; option
            // ids are matched against each good's GoodId.
            var tagSetting = GlobalData.Context.Dictionaries.FirstOrDefault(a => a.Group == DataDicGroup.TagPrint.ToString());
            
            if(tagSetting != null)
            {
                var options = tagSetting.Info?.ToObject<List<PrintTagOptionDto>>();
                if (options is not null && options.Count > 0)
                {
                    if(content.Content is StoreOrderDto so)
                    {
                        // Only goods whose id is in the TagPrint options are forwarded, and
                        // refunded store-order goods are left out.
                        var goods = so.Goods.Where(a=>options.Any(b=>b.Id == a.GoodId)).Where(a => a.Status != StoreOrderGoodStatus.Returned);
                        if (goods.Any())
                        {
                            // The JSON round trip makes a copy, so replacing Goods does not change
                            // the order the print jobs receive.
                            var order = so.ToJson().ToObject<StoreOrderDto>();
                            order.Goods = goods.ToList();
                            RedisBus.TagPrintNotify.Publish(new TagPrintNotifyDto { Order = order });
                        }                        
                   
                    } else if(content.Content is OutOrderDto o)
                    {
                        // Refunded out-order goods are left out by comparing against the enum's
                        // string name.
                        var goods = o.Goods.Where(a => options.Any(b => b.Id == a.GoodId)).Where(a => a.Status != OutOrderGoodStatus.Refunded.ToString());
                        if (goods.Any())
                        {
                            var order = o.ToJson().ToObject<OutOrderDto>();
                            order.Goods = goods.ToList();
                            RedisBus.TagPrintNotify.Publish(new TagPrintNotifyDto { OutOrder = order });
                        }

                    }
                    else if (content.Content is PlatformOrderDto po)
                    {
                        // This assignment changes the shared content object itself, so the print
                        // jobs, which start later, also see Goods taken from Info; platform goods
                        // are not filtered by refund status.
                        po.Goods = po.Info.Goods;
                        var goods = po.Goods.Where(a=>options.Any(b=>b.Id == a.GoodId));
                        if (goods.Any())
                        {
                            var order = po.ToJson().ToObject<PlatformOrderDto>();
                            order.Goods = goods.ToList();
                            RedisBus.TagPrintNotify.Publish(new TagPrintNotifyDto { PlatformOrder = order });
                        }                    
                    }
                 }
            }                     
        }

        
       
        // Building the array starts one task per printer; the call then blocks until all of them
        // finish.
        Task.WaitAll(tasks.ToArray());
    }

    private List<PrinterDto> GetPrinters<T>(PrintContentDto<T> content) where T : class
    {
        // Only printers with Normal status are candidates.
        var printers = GlobalData.Context.Printers.Where(a => a.Status == PrinterStatus.Normal);

        if (content.Content is StoreOrderDto order)
        {
            // Store orders need printers whose scope includes In.
            printers = printers.Where(a => a.Scope.HasFlag(Altetro.Common.PrinterScope.In));
            var deskId = order.DeskId.ToString().ToLower();
            // A Front printer bound to a non-empty desk list that lacks this order's desk is
            // dropped, e.g. DeskIds ["a","b"] with order desk "c". Behind printers and unbound
            // Front printers stay. The desk id is lowercased before the match.
            var nobinds = printers.Where(a => a.Type == PrinterType.Front).Where(printer => printer.Info.DeskIds is { Length: > 0 } && !printer.Info.DeskIds.Contains(deskId));
            if (nobinds.Any())
            {
                printers = printers.Where(a => !nobinds.Contains(a));
            }

        }
        else if (content.Content is OutOrderDto)
        {
            // Out orders need printers whose scope includes Out; other content types skip scope
            // filtering.
            printers = printers.Where(a => a.Scope.HasFlag(Altetro.Common.PrinterScope.Out));
        }

        // These are equality checks, so a Method that is neither exactly Reception nor exactly
        // Background keeps both printer types.
        if (content.Method == PrintMethod.Reception)
        {
            printers = printers.Where(a => a.Type == PrinterType.Front);
        }
        else if (content.Method == PrintMethod.Background)
        {
            printers = printers.Where(a => a.Type == PrinterType.Behind);
        }

        // 如果有收银员名称
        if (!content.CashierName.IsEmpty())
        {
            // Behind printers always pass. Front printers pass when they have no cashier name or
            // their trimmed name equals the trimmed cashier name, case-sensitively.
            printers = printers.Where(a => a.Info.CachierName.IsEmpty() || a.Info.CachierName.Trim() == content.CashierName.Trim() || a.Type == PrinterType.Behind);
        }

        // Materialising here makes the lazy filters run once against the current printer list.
        return printers.ToList();
    }

}
