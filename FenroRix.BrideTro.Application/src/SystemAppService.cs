/*
 * Exposes two HTTP endpoints. One fetches store information by code through RequestHelper. The
 * other fetches context data for a store id, persists the id and the context through
 * ISystemService, and then updates GlobalData.
 */
using Furion.DynamicApiController;
using FenroRix.Altetro.Common;
using FenroRix.BrideTro.Core;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace FenroRix.BrideTro.Application
{
    public class SystemAppService : IDynamicApiController
    {
        private ISystemService systemService;

        public SystemAppService(ISystemService systemService)
        {
            this.systemService = systemService;
        }
        /// <summary>
        /// 通过code拿店铺信息
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [HttpGet("store/{code}")]
        public async Task<StoreDto> GetStore(string code)
        {
            return await RequestHelper.GetStoreAsync(code);
        }

        [HttpGet("context/{id}")]
        public async Task Save(Guid id)
        {
            var result = await RequestHelper.GetContextDataAsync(id);
            // Both saves run before GlobalData changes, so if a save throws, the in-memory store
            // id and context are left as they were.
            await systemService.SaveStoreIdAsync(id);
            await systemService.SaveContextDataAsync(result);
            GlobalData.SetStoreId(id);
            GlobalData.SetContext(result);
        }
    }
}
