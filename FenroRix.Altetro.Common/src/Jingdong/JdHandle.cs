/*
 * Wraps an HTTP API whose calls all go through SendAsync as signed form POSTs: it serializes the
 * request to JSON, signs it with GetSignature, posts it, checks the response code and returns the
 * decrypted or plain payload as a JObject. GetGoodsAsync and GetStoresAsync keep requesting pages
 * of ten and concatenate them, and the order methods send single commands. AppKey, AppSecret and
 * Token must all be set, usually through Create, before any instance call, or SendAsync throws.
 * ValidateSign and AesDecrypt are static and check incoming signed bodies against the same
 * signature scheme.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace FenroRix.Altetro.Common.Jingdong
{
    public class JdHandle
    {
        /// <summary>
        /// One client is shared by every instance; the static constructor runs once, so the base
        /// address comes from the Domain setting as it stood at type initialization.
        /// </summary>
        private static readonly HttpClient _client;
        static JdHandle()
        {
            _client = new HttpClient();
            _client.BaseAddress = new Uri(SettingHelper.JdSetting.Domain);
        }


        #region 属性

        public string AppKey { get; set; }

        public string AppSecret { get; set; }

        public string Token { get; set; }

        #endregion


        #region Init

        /// <summary>
        /// A null key or secret falls back to the configured values, but the token has no default,
        /// so a null token makes every request throw.
        /// </summary>
        public static JdHandle Create(string token, string key = null, string secret = null)
        {
            return new JdHandle()
            {
                AppKey = key ?? SettingHelper.JdSetting.AppKey,
                AppSecret = secret ?? SettingHelper.JdSetting.AppSecret,
                Token = token,
            };
        }

        #endregion


        #region 签名

        /// <summary>
        /// The six parameters are joined as name followed by value in alphabetical name order, the
        /// secret is added on both sides, and the MD5 result is upper-cased. For example, with
        /// appKey "k", timestamp "t", token "x", json "{}" and the defaults, the hashed text is
        /// secret + "app_keykformatjsonjd_param_json{}timestampttokenxv1.0" + secret.
        /// </summary>
        public static string GetSignature(string appKey, string appSecret, string timestamp, string token, string jd_param_json, string v = "1.0", string format = "json")
        {
            var text = $"app_key{appKey}format{format}jd_param_json{jd_param_json}timestamp{timestamp}token{token}v{v}";

            return (appSecret + text + appSecret).ToMd5().ToUpper();
        }

        /// <summary>
        /// A missing token, app_key, sign, timestamp, format or v key throws from the indexer, but
        /// jd_param_json may be absent. If only the encrypted form is present, it is decrypted and
        /// the signature is computed over the plain text. The JSON is returned even on a mismatch,
        /// so callers must check isSuccess.
        /// </summary>
        public static (string data, bool isSuccess) ValidateSign(Dictionary<string, string> body, string appSecret = null)
        {
            appSecret = appSecret ?? SettingHelper.JdSetting.AppSecret;

            string token = body["token"];
            string app_key = body["app_key"];
            string signValue = body["sign"];
            string timestamp = body["timestamp"];
            string format = body["format"];
            string v = body["v"];

            string jd_param_json = body.GetValueOrDefault("jd_param_json");
            string encrypt_jd_param_json = body.GetValueOrDefault("encrypt_jd_param_json");

            if (jd_param_json.IsEmpty() && !encrypt_jd_param_json.IsEmpty())
            {
                jd_param_json = AesDecrypt(encrypt_jd_param_json);
            }

            string signResult = GetSignature(app_key, appSecret, timestamp, token, jd_param_json, v, format);

            return (jd_param_json, signValue == signResult);
        }

        #endregion


        #region 加解密

        /// <summary>
        /// When logging is enabled, both the ciphertext and the decrypted text are written to the
        /// log.
        /// </summary>
        public static string AesDecrypt(string cipherText, string appSecret = null)
        {
            LoggerInfo("原文：" + cipherText);

            appSecret = appSecret ?? SettingHelper.JdSetting.AppSecret;
            string result = cipherText.ToAesDecrypt(appSecret);

            LoggerInfo("解密后：" + result);

            return result;
        }

        #endregion


        #region 商品

        /// <summary>
        /// Uses cursor paging: each call asks for 10 items and passes the last skuId as
        /// searchAfterId. The same dictionary is changed and reused on every recursive call. For 23
        /// items the calls return 10, 10 and 3. When the total is a multiple of 10, one extra call
        /// returns an empty page.
        /// </summary>
        public async Task<List<JdProduct>> GetGoodsAsync(string stationNo)
        {
            async Task<List<JdProduct>> Next(Dictionary<string, object> param)
            {
                var result = await SendAsync("/PmsOpenSkuMainService/queryStoreSkuInfoList", param);

                var list = result["result"]?.ToList() ?? new List<JToken>();

                var products = (from i in list select i.ToObject<JdProduct>()).ToList();

                // This threshold must match pageSize; a smaller page size would stop paging after
                // the first page.
                if (products.Count >= 10)
                {
                    param["searchAfterId"] = products.Last().skuId;
                    var data = await Next(param);

                    products.AddRange(data);
                }

                return products;
            }


            return await Next(new Dictionary<string, object>
            {
                ["pageSize"] = 10,
                ["stationNo"] = stationNo,
                ["searchAfterId"] = null
            });
        }

        #endregion


        #region 门店

        public async Task<List<JdStore>> GetStoresAsync()
        {
            async Task<List<JdStore>> Next(Dictionary<string, object> param)
            {
                var result = await SendAsync("/VenderApplicationStationBindingService/getAlreadyAuthStoreInfo", param);
                

                var list = result.SelectToken("result.stations")?.ToList() ?? new List<JToken>();
                var stores = (from i in list select i.ToObject<JdStore>()).ToList();

                if (stores.Count >= 10)
                {
                    // The next pageNum is taken from the response's result.pageNum rather than
                    // counted locally.
                    param["pageNum"] = result.SelectToken("result.pageNum").Value<int>();
                    var data = await Next(param);

                    stores.AddRange(data);
                }

                return stores;
            }

            return await Next(new Dictionary<string, object>
            {
                ["pageSize"] = 10,
                ["pageNum"] = null,
            });
        }

        #endregion


        #region 订单

        /// <summary>
        /// The result field holds a JSON string that has to be parsed a second time. A missing
        /// string or an empty resultList both throw, and only the first entry is returned.
        /// </summary>
        public async Task<JdOrder> GetOrderAsync(long orderId)
        {
            var result = await SendAsync("/order/es/query", new
            {
                orderId
            });

            var json = result.SelectToken("result")?.Value<string>();

            if (json.IsEmpty())
            {
                throw new Exception($"订单【{orderId}】不存在");
            }

            var list = JObject.Parse(json)["resultList"]?.ToList() ?? new List<JToken>();

            if (list.Count == 0)
            {
                throw new Exception($"订单【{orderId}】不存在");
            }

            return list.First().ToObject<JdOrder>();
        }

        public async Task<object> GetOrderBussMoney(long orderId)
        {
            await SendAsync("/oassBussService/queryOassBussMoney", new
            {
                orderId
            });

            return null;
        }


        public async Task ReceiveAsync(long orderId, bool isAgreed = true)
        {
            await SendAsync("/ocs/orderAcceptOperate", new
            {
                orderId = orderId.ToString(),
                isAgreed = isAgreed,
                operateUserName = "操作员",
            });
        }


        public async Task OrderReadyAsync(long orderId)
        {
            await SendAsync("/bm/open/api/order/OrderJDZBDelivery", new
            {
                orderId = orderId.ToString(),
                operateUserName = "操作员",
            });
        }


        public async Task ArrivedAsync(long orderId)
        {
            // This call sends orderId as a number, while the other order calls send it as a
            // string. The end time is the local time formatted by ToTimeStr.
            await SendAsync("/ocs/deliveryEndOrder", new
            {
                orderId = orderId,
                operater = "操作员",
                deliveryEndTime = DateTimeOffset.Now.ToTimeStr()
            });
        }

        #endregion


        #region main method

        private async Task<JObject> SendAsync<T>(string url, T request)
        {
            if (AppKey.IsEmpty() || AppSecret.IsEmpty() || Token.IsEmpty())
            {
                throw new Exception("请先设置京东应用的AppKey、AppSecret和Token");
            }

            var format = "json";
            // The same JSON string is both signed and sent as jd_param_json, so the signature only
            // matches if the two are identical.
            var json = request.ToJson();
            var timestamp = DateTimeOffset.Now.ToTimeStr();
            var v = "1.0";

            var sign = GetSignature(AppKey, AppSecret, timestamp, Token, json, v, format);

            var dic = new Dictionary<string, string>()
            {
                ["app_key"] = AppKey,
                ["format"] = format,
                ["jd_param_json"] = json,
                ["timestamp"] = timestamp,
                ["token"] = Token,
                ["sign"] = sign,
                ["v"] = v
            };
                        
            // Values are escaped only for transport; the signature was computed over the unescaped
            // values.
            var content = new StringContent(string.Join("&", dic.Select(a => a.Key + "=" + Uri.EscapeDataString(a.Value))));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");


            // The Mode setting is put in front of every endpoint path.
            var res = await _client.PostAsync("/" + SettingHelper.JdSetting.Mode + url, content);

            res.EnsureSuccessStatusCode();

            string resultJson = await res.Content.ReadAsStringAsync();

            LoggerInfo("jingdong 京东返回数据：" + resultJson);

            var resultObject = JObject.Parse(resultJson);

            var code = resultObject["code"]?.Value<string>();

            // Any code other than "0", including a missing code, throws with the whole response
            // body as the message.
            if (code != "0")
            {
                throw new Exception( resultJson );
            }

            // encryptData takes priority over data. Trailing NUL characters are trimmed from the
            // decrypted text so that only the JSON text reaches JObject.Parse.
            var encryptData = resultObject["encryptData"]?.Value<string>();

            if (!encryptData.IsEmpty())
            {
                return JObject.Parse(AesDecrypt(encryptData).Trim('\0'));
            }

            var data = resultObject["data"]?.Value<string>();

            // Callers receive null, not an empty object, when there is no data.
            if (data.IsEmpty())
            {
                return null;
            }

            return JObject.Parse(data);
        }

        /// <summary>
        /// Does nothing unless the OpenLogger setting is on.
        /// </summary>
        public static void LoggerInfo(string content)
        {
            if (!SettingHelper.JdSetting.OpenLogger)
            {
                return;
            }

            LoggerHelper.Info(content);
        }

        #endregion
    }
}
