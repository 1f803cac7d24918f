/*
 * Reads store orders and saves settings through Furion repositories backed by EF Core. Each order
 * row keeps the full order as serialized text in Data. Both public order queries build an
 * IQueryable and pass it to one private method. That method sorts in the database, deserializes
 * each row, and keeps only orders of GlobalData.StoreId.
 */
using Furion.DatabaseAccessor;
using Furion.DependencyInjection;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Application.Dtos;
using FenroRix.BrideTro.Core;
using Microsoft.EntityFrameworkCore;

namespace FenroRix.BrideTro.Application
{
    public class ClientService : IClientService, IScoped, IPrivateDependency
    {
        private IRepository<StoreOrder> orders;
        private IRepository<AppSetting> settings;

        public ClientService(IRepository<StoreOrder> orderRepository, IRepository<AppSetting> settingRepository)
        {
            orders = orderRepository;
            settings = settingRepository;
        }

        public async Task<List<StoreOrderDto>> GetOrdersAsync()
        {
            return await GetOrdersAsync(orders.AsQueryable());
        }

        /// <summary>
        /// 按结账员工、支付时间范围和订单状态查询，未填的条件不参与过滤
        /// </summary>
        public async Task<List<StoreOrderDto>> GetOrdersAsync(SearchStoreOrderDto dto)
        {
            var query = orders.AsQueryable();
            // Each filter is added only when set, so an empty search returns the same result as
            // the unfiltered overload.
            if (dto.AccountStaffId != null)
            {
                query = query.Where(a => a.AccountStaffId == dto.AccountStaffId);
            }
            if (dto.StartTime != null)
            {
                // Times are converted because PayTimeStamp is stored as a timestamp; both bounds
                // are inclusive.
                var start = dto.StartTime.Value.ToTimeStamp();
                query = query.Where(a => a.PayTimeStamp >= start);
            }
            if (dto.EndTime != null)
            {
                var end = dto.EndTime.Value.ToTimeStamp();
                query = query.Where(a => a.PayTimeStamp <= end);
            }
            if (dto.Status != 0)
            {
                // Status is treated as bit flags. For example, a filter of 5 (1|4) matches an
                // order with status 4 because 4&5=4, but excludes status 2 because 2&5=0. A filter
                // of 0 means no status filter.
                query = query.Where(a => ((int)a.OrderStatus & (int)dto.Status) > 0);
            }
            return await GetOrdersAsync(query);
        }

        /// <summary>
        /// 语音设置与上下文一样按类型保存为一行
        /// </summary>
        public async Task SaveVoiceSettingAsync(VoiceNotificationSetting dto)
        {
            await SystemService.SaveSettingAsync(settings, ClientSettingType.VoiceSetting, dto.ToJson());
        }

        /// <summary>
        /// 只返回当前门店的订单，按创建时间排序
        /// </summary>
        private static async Task<List<StoreOrderDto>> GetOrdersAsync(IQueryable<StoreOrder> query)
        {
            // Only the sort runs in SQL. The store filter below runs in memory, so every row
            // matching the query is loaded first.
            var list = await query.OrderBy(a => a.CreatedTimeStamp).Select(a => a.Data).ToListAsync();
            // Rows whose Data deserializes to null are dropped along with other stores' orders.
            return list.Select(a => a.ToObject<StoreOrderDto>()).Where(a => a != null && a.StoreId == GlobalData.StoreId).ToList();
        }
    }
}
