/*
 * Serializable shapes for WeChat certificate, token, payment, refund, ticket and user-info
 * payloads. Most property names are in snake_case, so they line up by name with the JSON fields.
 * WechatPaymentParams is the only type with logic. On construction it fills in a timestamp and a
 * nonce. Its Generator method then signs appId, timeStamp, nonceStr and package, so the caller
 * must set appId and package before calling Generator and must not change any of the four fields
 * afterwards.
 */
using FenroRix.Altetro.Common;
using System;

namespace FenroRix.Altetro.Common
{
    /// <summary>
    /// 平台证书响应对象
    /// </summary>
    public class CertificateResultDto
    {
        public string serial_no { get; set; }

        /// <summary>
        /// The validity window is kept as offsets, so the time-zone information in the response is
        /// preserved.
        /// </summary>
        public DateTimeOffset effective_time { get; set; }

        public DateTimeOffset expire_time { get; set; }

        public CertificateResultEncryptDto encrypt_certificate { get; set; }
    }

    public class CertificateResultDataDto
    {
        public CertificateResultDto[] data { get; set; }

        /// <summary>
        /// 内部字段
        /// </summary>
        public long? Time { get; set; }
    }

    public class WechatAccessTokenDto
    {
        public string access_token { get; set; }
    
        public int expires_in { get; set; }

        public long expire_time { get; set; }

        /// <summary>
        /// Stays null until a caller sets it. Nothing here derives it from expires_in.
        /// </summary>
        public DateTimeOffset? CreateTime { get; set; }
    }

    public class WechatPayDto
    {
        public string PayStoreNumber { get; set; }

        public string OpenId { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// An int, so only whole units can be held.
        /// </summary>
        public int Amount { get; set; }

        public string GoodDescription { get; set; }
    }

    public class WechatPaymentParams
    {
        /// <summary>
        /// Left out of Newtonsoft serialization, but Generator still signs it.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string appId { get; set; }

        /// <summary>
        /// Fixed when the object is built, from local DateTime.Now divided by 1000. A reused
        /// instance keeps its first timestamp.
        /// </summary>
        public string timeStamp { get; set; } = (UtilEx.ToTimeStamp(DateTime.Now) / 1000).ToString();

        /// <summary>
        /// A new GUID without hyphens gives 32 hex characters per instance.
        /// </summary>
        public string nonceStr { get; set; } = (Guid.NewGuid().ToString().Replace("-", ""));

        public string package { get; set; }

        public string signType { get; set; } = "RSA";

        /// <summary>
        /// Only Generator can set this, so it stays null until Generator runs.
        /// </summary>
        public string paySign { get; private set; }

        public void Generator()
        {
            // Each field is followed by a newline, including the last one. For example, appId "a",
            // timeStamp "100", nonceStr "n" and package "p" give "a\n100\nn\np\n". A null field
            // contributes an empty segment.
            string source = $"{this.appId}\n{this.timeStamp}\n{this.nonceStr}\n{this.package}\n";
            // Signed with WechatHelper.PrivateKey through UtilEx.ToSHA256. Any later change to the
            // four fields leaves paySign stale.
            this.paySign = UtilEx.ToSHA256(source, WechatHelper.PrivateKey, true);
        }
    }

    public class WechatPaySuccessPayerDto
    {
        public string sp_openid { get; set; }

        public string sub_openid { get; set; }
    }

    public class WechatPaySuccessSceneInfoDto
    {
        public string device_id { get; set; }
    }

    public class WechatPaySuccessResponseDto
    {
        public string code { get; set; }

        public string message { get; set; }
    }

    public class RefundDto
    {
        public string PayStoreNumber { get; set; }

        public string Code { get; set; }

        public string RefundCode { get; set; }

        public string Result { get; set; }

        /// <summary>
        /// Total and Refund are separate ints. Nothing here checks Refund against Total.
        /// </summary>
        public int Total { get; set; }

        public int Refund { get; set; }
    }

    public class WechatPayResultAmountFromDto
    {
        public string account { get; set; }

        public int amount { get; set; }
    }

    public class WechatTicket
    {
        public string ticket { get; set; }
        public int expire_seconds { get; set; }
        public string url { get; set; }
    }

    public class PartnerSettleInfo
    {
        public bool profit_sharing { get; set; }
    }

    public class CommReqAmountInfo
    {
        public int total { get; set; }

        /// <summary>
        /// Defaults to "CNY" unless it is overwritten.
        /// </summary>
        public string currency { get; set; } = "CNY";
    }

    public class PartnerJsapiReqPayerInfo
    {
        public string sp_openid { get; set; }

        public string sub_openid { get; set; }
    }

    public class OrderDetail
    {
        public int cost_price { get; set; }

        public string invoice_id { get; set; }

        /// <summary>
        /// Stays null unless goods are assigned.
        /// </summary>
        public GoodsDetail[] goods_detail { get; set; }
    }

    public class CommReqSceneInfo
    {
        public string payer_client_ip { get; set; }

        public string device_id { get; set; }

        public WxPayStoreInfo store_info { get; set; }
    }

    public class WechatUnifieResultV3
    {
        public string prepay_id { get; set; }

        public string code { get; set; }

        public string message { get; set; }
    }

    public class WechatUserInfoDto
    {
        /// <summary>
        /// All three values are kept as received, with no decoding done here.
        /// </summary>
        public string encryptedData { get; set; }

        public string iv { get; set; }

        public string code { get; set; }
    }

}
