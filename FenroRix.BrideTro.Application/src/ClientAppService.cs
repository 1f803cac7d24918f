/*
 * Exposes the client's HTTP endpoints through Furion's dynamic API controller. Login, context,
 * stock and voice reads are answered from the in-memory GlobalData. Order queries and saving voice
 * settings go to IClientService. Member lookups and version checks are forwarded to the remote web
 * API through RequestHelper, and upgrade data comes from UpgradeTask.
 */
using Furion.DynamicApiController;
using FenroRix.Altetro.Common;
using static FenroRix.Altetro.Common.RedisBus;
using FenroRix.BrideTro.Application.Dtos;
using FenroRix.BrideTro.Application.Tasks;
using FenroRix.BrideTro.Core;
using Microsoft.AspNetCore.Mvc;

namespace FenroRix.BrideTro.Application
{
    public class ClientAppService: IDynamicApiController
    {
        private IClientService  clientService;
        public ClientAppService(IClientService service)
        {
            clientService = service;
        }

        /// <summary>
        /// Compares user names case-insensitively and checks the stored password against the MD5 of
        /// the supplied one. It returns null when no staff member matches.
        /// </summary>
        [HttpPost("login")]
        public StaffDto? Login(LoginDto dto)
        {
            return GlobalData.Context.Staffs.FirstOrDefault(a => a.UserName.ToLower() == dto.UserName.ToLower() && a.Password == Furion.DataEncryption.MD5Encryption.Encrypt(dto.Password));
        }

        [HttpGet("info")]    
        public ContextDataDto? GetInfo()
        {
            // Returns the shared context object itself, so the caller sees whatever GlobalData
            // currently holds.
            return GlobalData.Context;
        }


        [HttpGet("orders")]
        public async Task<List<StoreOrderDto>?> GetOrders()
        {
            return await clientService.GetOrdersAsync();
        }

        /// <summary>
        /// POST overload that takes the filter; the GET above returns every order of the current
        /// store.
        /// </summary>
        [HttpPost("orders")]
        public async Task<List<StoreOrderDto>?> GetOrders(SearchStoreOrderDto dto)
        {
            return await clientService.GetOrdersAsync(dto);
        }


        [HttpGet("member/{code}")]
        public async Task<MemberClientDto?> GetMemberInfo(string code)
        {
            // 调用 API 客户端方法
            return await RequestHelper.ReadMemberInfoAsync(code);
        }

        [HttpGet("play")]
        public void Play()
        {
            // Passing null triggers the order notification sound without an order attached, which
            // can be used to test the voice.
            AltetroHelper.PlayOrderNotify(null);
        }
        [HttpGet("cashierVersion")]
        public async Task<string?> CashierVersion()
        {
            // 调用 API 客户端方法
            return await RequestHelper.GetCashierVersion();
        }

        [HttpGet("cashierSoft")]
        public async Task<FileResult?> CashierSoft()
        {
            // The downloaded bytes are buffered in memory and served with the executable-download
            // content type.
            return new FileStreamResult(new MemoryStream(await UpgradeTask.GetCashierSoft()), "application/x-msdownload");
        }


        [HttpGet("needUpgrade")]
        public UpgradeApiDto NeedUpgrade()
        {
            // Returns the upgrade state last stored by UpgradeTask without contacting the server.
            return UpgradeTask.UpgradeDto;
        }

        [HttpGet("version")]
        public string? GetApiVersion()
        {
            return RequestHelper.Version;
        }

        [HttpGet("stock")]
        public GoodStockDto? GetStock()
        {
            return GlobalData.Context.Stock;
        }

        [HttpGet("voice")]
        public VoiceNotificationSetting? GetVoiceSetting()
        {
            return GlobalData.VoiceSetting;
        }
        [HttpPost("voice")]
        public async Task SaveVoiceSetting(VoiceNotificationSetting dto)
        {
            // Persisting first means a failed save throws before the in-memory setting changes or
            // cashiers are notified.
            await clientService.SaveVoiceSettingAsync(dto);
            GlobalData.SetVoiceSetting(dto);
            // Cashiers subscribed to the Redis channel are told to reload the new voice setting.
            await NotifyCashier.PublishAsync(new RedisMessageDto(RedisNotifyType.VoiceSettingUpdate, dto));
        }
    }
}
