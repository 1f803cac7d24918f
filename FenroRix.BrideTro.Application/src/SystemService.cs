/*
 * Stores client settings as AppSetting rows keyed by ClientSettingType, each holding string data:
 * the store id in lowercase and the context as JSON. Every save goes through SaveSettingAsync,
 * which inserts, skips or updates a row.
 */
using Furion.DatabaseAccessor;
using Furion.DependencyInjection;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenroRix.BrideTro.Application
{
    public class SystemService : ISystemService , Furion.DependencyInjection.IScoped,IPrivateDependency
    {
        private IRepository<AppSetting> settings;

        public SystemService(IRepository<AppSetting> repository)
        {
            settings = repository;
        }
        public async Task<List<AppSetting>> GetAppSettingAsync()
        {
            return await settings.AsQueryable().ToListAsync();
        }
        public async Task SaveStoreIdAsync(Guid id)
        {
            // Lowercasing keeps the stored text stable, so saving the same id again is detected as
            // unchanged.
            await SaveSettingAsync(settings, ClientSettingType.StoreId, id.ToString().ToLower());
        }
        public async Task SaveContextDataAsync(ContextDataDto dto)
        {
            await SaveSettingAsync(settings, ClientSettingType.DataContext, dto.ToJson());
        }

        internal static async Task SaveSettingAsync(IRepository<AppSetting> settings, ClientSettingType type, string data)
        {
            // The row is looked up by type, so each save rewrites that type's existing row instead
            // of adding another.
            var line = await settings.FirstOrDefaultAsync(a => a.Type == type);
            if (line == null)
            {
                line = new AppSetting()
                {
                    Id = Guid.NewGuid(),
                    Type = type,
                    Data = data
                };
                await settings.InsertNowAsync(line);
                return;
            }
            // Identical data returns without a write, which leaves UpdatedTime unchanged.
            if (data == line.Data)
            {
                return;
            }
            line.Data = data;
            line.UpdatedTime = DateTimeOffset.Now;

            // SaveNowAsync commits the edits made to the row loaded above.
            await settings.SaveNowAsync();
        }
    }
}
