/*
 * Wraps the WeChat mini-program, official-account and pay APIs and the Tencent map geocoder behind
 * static methods that share one HttpClient. Access tokens come from GetToken, which caches them in
 * Redis and fetches new ones from the stable_token endpoint. The token properties call it on every
 * read, so building a request URL also refreshes the token. Pay v3 orders and refunds go through
 * PayRequestAsync, which signs the exact JSON body with GenerateAuthorization using the PEM key
 * that the static constructor loads. The certificate listing uses the same signing for a GET. The
 * v2 order is sent as XML instead. Geocoder answers are cached in process memory, and certificates
 * are cached in Redis.
 */
using Newtonsoft.Json;
using System.Collections.Concurrent;
using StackExchange.Redis;
using System.Net;
using System.Net.Http.Headers;
using System.Web;

namespace FenroRix.Altetro.Common
{
    public class WechatHelper
    {
        /// <summary>
        /// One instance serves every request in the class; it is created by the static constructor
        /// and never replaced, so per-call headers are set on each request or content rather than
        /// on the client.
        /// </summary>
        private static HttpClient _client;
        private static string access_token;
        private static string access_token_mp;
        /// <summary>
        /// Holds GetAddressAsync answers keyed by the exact location text; entries are only ever
        /// added, so the cache grows for the life of the process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> mapApiDic = new();

        /// <summary>
        /// 微信支付私钥
        /// </summary>
        public static string PrivateKey { get; }
        /// <summary>
        /// 微信AccessToken
        /// </summary>
        public static string Access_token
        {
            get
            {
                // Every read runs GetToken, which checks Redis and may block on a network call; a
                // value assigned through the setter is overwritten by the next read.
                GenerateAccessToken();

                return access_token;
            }
            set => access_token = value;
        }

        /// <summary>
        /// 公众号微信AccessToken
        /// </summary>
        public static string Access_token_mp
        {
            get
            {
                GenerateMpAccessToken();
                return access_token_mp;
            }

            set => access_token_mp = value;
        }

        /// <summary>
        /// Runs once before the class is first used; if certs/apiclient_key.pem under the working
        /// directory cannot be read, initialization fails and every later member access throws
        /// TypeInitializationException.
        /// </summary>
        static WechatHelper()
        {
            _client = new HttpClient();
            PrivateKey = File.ReadAllText(Path.Combine(Environment.CurrentDirectory, "certs", "apiclient_key.pem"));
        }

        #region 微信

        /// <summary>
        /// 微信登录
        /// </summary>
        /// <param name="code">临时code</param>
        /// <returns></returns>
        public static async Task<WechatLoginDto> LoginAsync(string code)
        {
            var baseUrl = "https://api.weixin.qq.com/sns/jscode2session";
            var query = new Dictionary<string, string>()
            {
                { "appid", $"{SettingHelper.Wechat.AppId}" },
                { "secret", $"{SettingHelper.Wechat.AppSecret}" },
                { "js_code", $"{code}" },
                { "grant_type", "authorization_code" }
            }.ToQueryString();
            var url = baseUrl + "?" + query;
            var response = await (await _client.GetAsync(url)).Content.ReadAsStringAsync();
            return response.ToObject<WechatLoginDto>();
        }

        /// <summary>
        /// 微信预订单支付(V2版)
        /// </summary>
        /// <returns></returns>
        public static async Task<WechatUnifieResult> UnifiePaymentAsyncV2(WechatPayDto dto)
        {
            var url = $"https://api.mch.weixin.qq.com/pay/unifiedorder";
            var req = new WechatUnifiePaymentDto
            {
                appid = SettingHelper.Wechat.PayAppId,
                mch_id = SettingHelper.Wechat.PayNumber,
                sub_appid = SettingHelper.Wechat.AppId,
                sub_mch_id = dto.PayStoreNumber,
                key = SettingHelper.Wechat.PayAppSecret,
                sub_openid = dto.OpenId,
                out_trade_no = dto.Code,
                total_fee = dto.Amount,
                notify_url = SettingHelper.Wechat.PaySuccessUrl,
                spbill_create_ip = SettingHelper.Wechat.HostIpAddress
            };
            // Any RunMode other than exactly "formal" counts as non-production, so an empty or
            // misspelt setting also forces the fixed amount.
            if (SettingHelper.Wechat.RunMode != "formal")
            {
                req.total_fee = 1; // 沙箱环境下，金额需要等于1
            }
            // Generator is called only after every field, including an overridden total_fee, holds
            // its final value.
            req.Generator();
            using var stream = new MemoryStream();
            using StreamReader reader = new(stream);
            stream.XmlSerializeInternal(req);
            // Serialization leaves the position at the end, so without rewinding ReadToEnd would
            // return an empty string.
            stream.Position = 0;
            var xml = reader.ReadToEnd();
            // The content keeps StringContent's default text/plain type, and the XML answer is
            // parsed regardless of HTTP status.
            var content = new StringContent(xml);
            var response = await (await _client.PostAsync(url, content)).Content.ReadAsStringAsync();
            return response.ReadXml<WechatUnifieResult>();
        }

        /// <summary>
        /// 微信预订单支付(V3版)
        /// </summary>
        /// <returns></returns>
        public static async Task<WechatUnifieResultV3> UnifiePaymentAsync(WechatPayDto dto)
        {
            var req = new WechatUnifiePaymentDtoV3
            {
                sp_appid = SettingHelper.Wechat.PayAppId,
                sp_mchid = SettingHelper.Wechat.PayNumber,
                sub_appid = SettingHelper.Wechat.AppId,
                sub_mchid = dto.PayStoreNumber,
                description = dto.GoodDescription,
                out_trade_no = dto.Code,
                notify_url = SettingHelper.Wechat.PaySuccessUrl,
                amount = new CommReqAmountInfo
                {
                    total = dto.Amount,
                },
                payer = new PartnerJsapiReqPayerInfo
                {
                    sub_openid = dto.OpenId
                }
            };
            // Same non-"formal" rule as the v2 path; here the order total becomes 3.
            if (SettingHelper.Wechat.RunMode != "formal")
            {
                req.amount.total = 3;
            }
            return await PayRequestAsync<WechatUnifieResultV3>(req, "/v3/pay/partner/transactions/jsapi");
        }

        /// <summary>
        /// 微信支付退款
        /// </summary>
        /// <param name="dto"></param>
        /// <returns></returns>
        public static async Task<WechatPayResultDto> RefundAsync(RefundDto dto)
        {
            var req = new WechatRefundDto
            {
                sub_mchid = dto.PayStoreNumber,
                out_trade_no = dto.Code,
                out_refund_no = dto.RefundCode,
                reason = dto.Result,
                amount = new WechatRefundAmountDto
                {
                    total = dto.Total,
                    refund = dto.Refund
                }
            };
            // The fixed refund of 1 against a total of 3 matches the total that UnifiePaymentAsync
            // uses outside "formal" mode.
            if (SettingHelper.Wechat.RunMode != "formal")
            {
                // 沙箱环境下使用固定金额
                req.amount.total = 3;
                req.amount.refund = 1;
            }
            return await PayRequestAsync<WechatPayResultDto>(req, "/v3/refund/domestic/refunds");
        }

        /// <summary>
        /// 生成HTTP请求头
        /// </summary>
        /// <returns></returns>
        private static string GenerateAuthorization(string method, string path, string jsonBody = null)
        {
            var mch_id = SettingHelper.Wechat.PayNumber;  // 商户号
            // Each call gets a fresh 32-character nonce: the GUID's 36-character text with its
            // four hyphens removed.
            var nonce_str = Guid.NewGuid().ToString().Replace("-", "");
            var timestamp = DateTimeOffset.Now.ToTimeStamp() / 1000;
            // The signed text is five newline-terminated lines: method, path, timestamp, nonce and
            // body. For GET calls jsonBody is null and string.Format renders it as empty, so the
            // last line is blank but keeps its trailing newline. The same timestamp and nonce
            // values must go into the header.
            var serial_no = SettingHelper.Wechat.PaySerialNo;  // 证书序列号

            // 生成签名字符串
            var plainText = string.Format("{0}\n{1}\n{2}\n{3}\n{4}\n"
                , method
                , path
                , timestamp
                , nonce_str
                , jsonBody);

            // 使用商户密钥签名
            var signature = plainText.ToSHA256(PrivateKey, true);
            // 组装HTTP请求头
            return $"WECHATPAY2-SHA256-RSA2048 mchid=\"{mch_id}\",nonce_str=\"{nonce_str}\",signature=\"{signature}\",timestamp=\"{timestamp}\",serial_no=\"{serial_no}\"";
        }

        #endregion

        /// <summary>
        /// 生成普通AccessToke
        /// </summary>
        public static void GenerateAccessToken()
        {
            Access_token = GetToken(SettingHelper.Wechat.AppId, SettingHelper.Wechat.AppSecret);
        }

        /// <summary>
        /// 生成公众号AccessToken
        /// </summary>
        public static void GenerateMpAccessToken()
        {
            Access_token_mp = GetToken(SettingHelper.Wechat.MpId, SettingHelper.Wechat.MpSecret);
        }

        /// <summary>
        /// 生成小程序二维码，总数量有限制，请勿频繁使用
        /// </summary>
        public static async Task<byte[]> GenerateQrcodeAsync(string scene = "", string page = null, bool check_path = false, string env_version = "release", int width = 430, bool auto_color = false, object line_color = null, bool is_hyaline = false)
        {
            // Reading Access_token here runs GetToken, so building this URL may itself block on
            // Redis or the token endpoint.
            var url = $"https://api.weixin.qq.com/wxa/getwxacodeunlimit?access_token={Access_token}";
            var req = new Dictionary<string, object>
            {
                { "scene", scene },
                { "page", page },
                { "check_path", check_path },
                { "env_version", env_version },
                { "width", width },
                { "auto_color", auto_color },
                { "line_color", line_color },
                { "is_hyaline", is_hyaline },
            }.ToJson();
            var content = new StringContent(req);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json", "utf-8");
            // Anything but an image (the API answers errors as JSON) throws with the answer.
            var res = await _client.PostAsync(url, content);
            // A missing Content-Type makes the lifted comparison null, which is handled like any
            // non-image answer.
            if (res.Content.Headers.ContentType?.MediaType?.StartsWith("image/") != true)
            {
                throw new Exception("微信二维码生成错误：" + await res.Content.ReadAsStringAsync());
            }
            return await res.Content.ReadAsByteArrayAsync();
        }

        /// <summary>
        /// 发送订阅消息
        /// </summary>
        /// <param name="openId">用户openId</param>
        /// <param name="templateId">模版Id</param>
        /// <param name="data">模版字段</param>
        /// <param name="page"></param>
        /// <returns></returns>
        public static async Task<string> SendMessageAsync(string openId, string templateId, Dictionary<string, string> data, string page = null)
        {
            var baseUrl = $"https://api.weixin.qq.com/cgi-bin/message/subscribe/send?access_token={Access_token}";

            // Each template field is wrapped in an object with a value member; for example, an
            // entry "thing1" → "Paid" becomes "thing1":{"value":"Paid"}.
            var body = new Dictionary<string, object>();
            data.ForEach(item => body.Add(item.Key, new { value = item.Value }));
            var req = new
            {
                touser = openId,
                template_id = templateId,
                page,
                miniprogram_state = SettingHelper.Wechat.RunMode,
                lang = "zh_CN",
                data = body
            }.ToJson();
            var content = new StringContent(req, new MediaTypeHeaderValue("application/json", "utf-8"));
            // The raw response text is returned with no check of HTTP status or of any error code
            // in the body.
            return await (await _client.PostAsync(baseUrl, content)).Content.ReadAsStringAsync();
        }

        /// <summary>
        /// 通过坐标转换为地址，腾讯地图api检索地址
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetAddressAsync(string location)
        {
            var baseUrl = "https://apis.map.qq.com/ws/geocoder/v1";

            if (mapApiDic.TryGetValue(location, out var value))
            {
                return value;
            }

            // 生成sig签名
            var md5str = $"/ws/geocoder/v1?key={SettingHelper.Wechat.MapApiKey}&location={location}{SettingHelper.Wechat.MapApiSecret}".ToMd5();

            // The sig is the MD5 of the path and query followed by the map secret. Location is
            // inserted unencoded both in the signed text and in the URL, so both use the same raw
            // characters.
            var url = $"{baseUrl}?key={SettingHelper.Wechat.MapApiKey}&location={location}&sig={md5str}";
            var response = await _client.GetAsync(url);
            // A failing status throws here before anything is cached; a successful answer is
            // cached without inspecting its JSON.
            response.EnsureSuccessStatusCode();
            var content = await response.Content.ReadAsStringAsync();
            // If two concurrent misses for one location both finish, TryAdd keeps the first
            // answer, while each caller still receives its own.
            mapApiDic.TryAdd(location, content);
            return content;
        }
        /// <summary>
        /// 获取微信平台证书
        /// </summary>
        /// <returns></returns>
        public static CertificateResultDto[] GeneratePaymentCertificates()
        {
            var cacheKey = "altetro:wechat:certificates:" + SettingHelper.Wechat.PayNumber;
            var value = RedisClient.Database.StringGet(cacheKey);
            if (value.HasValue)
            {
                var cache = value.ToString().ToObject<CertificateResultDataDto>();
                // Both values come from ToTimeStamp, whose milliseconds GenerateAuthorization
                // divides by 1000. So 18000000 is five hours: an older list is fetched again even
                // though Redis keeps the entry for twelve hours.
                var time = DateTimeOffset.Now.ToTimeStamp() - cache.Time;
                if (time < 18000000)
                {
                    return cache.data;
                }
            }
            // 获取平台证书列表
            var url = "https://api.mch.weixin.qq.com/v3/certificates";
            var authorization = GenerateAuthorization("GET", "/v3/certificates");
            var req = new HttpRequestMessage(HttpMethod.Get, url);
            req.Headers.TryAddWithoutValidation("Authorization", authorization);
            req.Headers.TryAddWithoutValidation("Accept", "application/json");
            req.Headers.TryAddWithoutValidation("User-Agent", "altetro api");
            var response = _client.SendAsync(req).Result;
            var content = response.Content.ReadAsStringAsync().Result.ToObject<CertificateResultDataDto>();
            // Each ciphertext is replaced in place by the result of ToAesGcmDecrypt with
            // PayAppSecret, nonce and associated_data. Both the returned array and the Redis copy
            // therefore hold the converted text, and cache hits skip this step.
            content.data.ForEach(a => a.encrypt_certificate.ciphertext = a.encrypt_certificate.ciphertext.ToAesGcmDecrypt(SettingHelper.Wechat.PayAppSecret, a.encrypt_certificate.nonce, a.encrypt_certificate.associated_data));
            content.Time = DateTimeOffset.Now.ToTimeStamp();
            RedisClient.Database.StringSet(cacheKey, content.ToJson(), TimeSpan.FromHours(12));
            return content.data;
        }

        /// <summary>
        /// 获取公众号二维码
        /// </summary>
        /// <param name="storeId">店铺Id</param>
        /// <returns></returns>
        public static async Task<string> GetWechatmpQrcodeAsync(Guid storeId)
        {
            // The scene string is "msg|" plus the lowercase store id, so one store always produces
            // the same permanent scene.
            var url = $"https://api.weixin.qq.com/cgi-bin/qrcode/create?access_token={Access_token_mp}";

            var req = new
            {
                action_name = "QR_LIMIT_STR_SCENE",
                action_info = new
                {
                    scene = new
                    {
                        scene_str = $"msg|{storeId.ToLower()}"
                    }
                }
            }.ToJson();
            var content = new StringContent(req);
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json", "utf-8");
            HttpResponseMessage response = await _client.PostAsync(url, content);
            var result = await response.Content.ReadAsStringAsync();
            // 获取ticket
            WechatTicket ticket = JsonConvert.DeserializeObject<WechatTicket>(result);
            return ticket.url;
        }

        /// <summary>
        /// 检查公众号用户关注
        /// </summary>
        /// <param name="openId"></param>
        /// <returns></returns>
        public static async Task<WechatMpBindingUserDto> GetMpUserInfoAsync(string openId)
        {
            var url = $"https://api.weixin.qq.com/cgi-bin/user/info?access_token={Access_token_mp}&openid={openId}&lang=zh_CN";
            var response = await _client.GetAsync(url);
            var content = await response.Content.ReadAsStringAsync();
            return content.ToObject<WechatMpBindingUserDto>();
        }

        /// <summary>
        /// 获取Token
        /// </summary>
        /// <param name="appId"></param>
        /// <param name="appSecret"></param>
        /// <returns></returns>
        private static string GetToken(string appId, string appSecret)
        {
            // Each app id gets its own Redis entry, so mini-program and official-account tokens
            // are cached apart.
            var key = "altetro:wechat:accesstoken:" + appId;
            var value = RedisClient.Database.StringGet(key);
            if (value.HasValue)
            {
                var cache = value.ToString().ToObject<WechatAccessTokenDto>();
                // A cached token is reused only within 90 minutes of CreateTime; a null CreateTime
                // makes the lifted comparison false and forces a fetch.
                if (cache.CreateTime?.AddMinutes(90) > DateTimeOffset.Now)
                {
                    return cache.access_token;
                }
            }
            var url = "https://api.weixin.qq.com/cgi-bin/stable_token";
            var req = new StringContent(new Dictionary<string, string>
            {
                { "appid", appId },
                { "secret", appSecret },
                { "grant_type", "client_credential" }
            }.ToJson());
            var response = _client.PostAsync(url, req).Result;
            var result = response.Content.ReadAsStringAsync().Result;
            var token = result.ToObject<WechatAccessTokenDto>();
            // An error answer carries no token; it is not cached or returned.
            if (token.access_token.IsEmpty())
            {
                throw new Exception("微信Token获取错误：" + result);
            }
            LoggerHelper.Info("wechat token " + appId + ": expires_in " + token.expires_in);
            token.CreateTime = DateTimeOffset.Now;
            token.expire_time = DateTimeOffset.Now.AddSeconds(token.expires_in).ToTimeStamp();
            // The Redis entry lives for expires_in seconds, but reuse stops at 90 minutes. With
            // expires_in 7200, for example, the entry would last two hours, yet the first read
            // after 90 minutes fetches a new token and overwrites it.
            RedisClient.Database.StringSet(key, token.ToJson(), TimeSpan.FromSeconds(token.expires_in));
            return token.access_token;
        }

        /// <summary>
        /// v3 api
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private static async Task<T> PayRequestAsync<T>(object dto, string path) where T : class, new()
        {
            var url = "https://api.mch.weixin.qq.com" + path;
            // The body is serialized once with nulls omitted, and this exact string is both signed
            // and sent; any difference between the signed and the sent bytes would break the
            // signature.
            var body = Newtonsoft.Json.JsonConvert.SerializeObject(dto, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            });
            var authorization = GenerateAuthorization("POST", path, body);
            var request = new StringContent(body);
            request.Headers.ContentType = new MediaTypeHeaderValue("application/json", "utf-8");
            var req = new HttpRequestMessage(HttpMethod.Post, url);
            req.Headers.TryAddWithoutValidation("Authorization", authorization);
            req.Headers.TryAddWithoutValidation("Accept", "application/json");
            req.Headers.TryAddWithoutValidation("User-Agent", "altetro api");
            req.Content = request;
            var res = await _client.SendAsync(req);
            var response = await res.Content.ReadAsStringAsync();
            // Only 200 counts as success; any other status, including other 2xx codes, throws with
            // both the response and the request body.
            if (res.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception("微信支付请求错误：" + response + "====" + body);
            }
            return JsonEx.ToObject<T>(response);
        }
    }
}
