/*
 * Wraps the remote client web API in static async calls. A base address is read once from
 * configuration. Each call builds a URL from it, sends the request with Furion's string
 * extensions, and hands the response to GetResultAsync. GetResultAsync unwraps the shared
 * ResponseDto envelope and turns a reported failure into an exception.
 */
using FenroRix.Altetro.Common;
using System;
using static FenroRix.Altetro.Common.RedisBus;
using System.Net.Http;
using System.Threading.Tasks;
using static System.Net.WebRequestMethods;
using System.Collections.Generic;
using Furion.RemoteRequest.Extensions;

namespace FenroRix.BrideTro.Core
{
    public static class RequestHelper
    {
        public static string Version { get; }
        public static string WebapiAddress { get; private set; }

        /// <summary>
        /// Computed on every read by swapping the host prefix of WebapiAddress, so it follows any
        /// change to that address.
        /// </summary>
        public static string DownLoadAddress { get { return WebapiAddress.Replace("https://i", "https://src"); } }

        static RequestHelper()
        {
            Version = "7.4.0";
            WebapiAddress = Furion.App.Configuration.GetSection("AppSettings")["RequestUrl"].Trim('/');
        }

        public static async Task<StoreDto> GetStoreAsync(string code)
        {
            var res = await (WebapiAddress + "/api/client/store/" + code).GetAsync();

            return await GetResultAsync<StoreDto>(res);
        }
        public static async Task<ContextDataDto> GetContextDataAsync(Guid id)
        {
            var res = await (WebapiAddress + "/api/client/context/" + id.ToString()).GetAsync();

            return await GetResultAsync<ContextDataDto>(res);
        }
        public static async Task<List<StoreOrderDto>> GetOrdersAsync(Guid id)
        {
            var res = await (WebapiAddress + "/api/client/orders/" + id.ToString()).GetAsync();

            return await GetResultAsync<List<StoreOrderDto>>(res);
        }

        public static async Task<bool> UploadOrderAsync(StoreOrderDto dto)
        {


            // The order is posted as UTF-8 JSON; the boolean returned comes from the envelope's
            // Data.
            var res = await (WebapiAddress + "/api/client/uploadOrder").SetBody(dto, "application/json", System.Text.Encoding.UTF8).PostAsync();

            return await GetResultAsync<bool>(res);
        }


        public static async Task<MemberClientDto> ReadMemberInfoAsync(string code)
        {
            var res = await (WebapiAddress + "/api/client/member/" + code).GetAsync();

            return await GetResultAsync<MemberClientDto>(res);
        }
        public static async Task<string?> GetClientApiVersion()
        {
            var res = await (WebapiAddress + "/api/client/version").GetAsync();

            return await GetResultAsync<string>(res);
        }

        public static async Task<string?> GetCashierVersion()
        {
            var res = await (WebapiAddress + "/api/client/cashierVersion").GetAsync();

            return await GetResultAsync<string>(res);
        }

        public static async Task<RabbitMqSetting?> GetMqSettingAsync()
        {
            var res = await (WebapiAddress + "/api/client/mqSetting").GetAsync();

            return await GetResultAsync<RabbitMqSetting>(res);
        }

        public static async Task OutOrderPrintFinishAsync(Guid id)
        {
            var res = await (WebapiAddress + "/api/client/outOrderPrintFinish/" + id.ToString()).GetAsync();

            // The boolean result is discarded, but a failed envelope still throws to the caller.
            await GetResultAsync<bool>(res);
        }


        /// <summary>
        /// Success is judged only by the envelope's Succeeded flag, not by the HTTP status code.
        /// </summary>
        static async Task<T> GetResultAsync<T>(HttpResponseMessage msg)
        {
            string txt = await msg.Content.ReadAsStringAsync();

            // The body is parsed first with an object payload just to read Succeeded and Errors,
            // whatever T is.
            var result = txt.ToObject<ResponseDto<object>>();

            if (!result.Succeeded)
            {
                // The server's error text becomes the message of a plain Exception.
                throw new Exception(result.Errors);
            }

            // The same text is parsed a second time with the real type so that Data is typed as T.
            return txt.ToObject<ResponseDto<T>>().Data;

        }
    }
}
