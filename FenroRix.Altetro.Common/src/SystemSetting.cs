/*
 * Plain property bags for configuration values: WeChat app, payment and message-template settings;
 * a domain with a key and secret; and general application settings such as versions and service
 * addresses. None of them has any behavior, and none of their properties has a default. Every
 * member is a public string with a setter, so whatever binds or assigns them must supply each
 * value. Any property left unset stays null.
 */
using Microsoft.Extensions.Configuration;

namespace FenroRix.Altetro.Common
{
    /// <summary>
    /// The app, mini program and payment credentials are separate pairs, so each identifier must be
    /// matched with its own secret.
    /// </summary>
    public class WechatSetting
    {
        public string AppId { get; set; }

        public string AppSecret { get; set; }

        public string RunMode { get; set; }

        public string MpId { get; set; }

        public string MpSecret { get; set; }

        public string PayAppId { get; set; }

        public string PayAppSecret { get; set; }

        public string PayNumber { get; set; }

        public string PayManagerCompany { get; set; }
        
        public string PaySuccessUrl { get; set; }

        public string PaySerialNo { get; set; }

        public string PayPlatformSerialNo { get; set; }

        public string HostIpAddress { get; set; }

        /// <summary>
        /// There are six independent message identifiers, one for each named stage: confirm,
        /// payment, receive, send, arrive and refund. Nothing checks that they are filled in or
        /// differ from each other.
        /// </summary>
        public string ConfirmMessageId { get; set; }

        public string PaymentMessageId { get; set; }

        public string ReceiveMessageId { get; set; }

        public string SendMessageId { get; set; }

        public string ArriveMessageId { get; set; }

        public string RefundMessageId { get; set; }

        public string MapApiKey { get; set; }

        public string MapApiSecret { get; set; }
    }

    /// <summary>
    /// Holds a domain together with a key and secret pair. Nothing here combines or validates them.
    /// </summary>
    public class YcfkSetting
    {
        public string Domain { get; set; }

        public string PartnerKey { get; set; }

        public string Secret { get; set; }
    }

    /// <summary>
    /// Version values are kept as free text, so no format or ordering is enforced.
    /// </summary>
    public class AppSettings
    {
        public string FileService { get; set; }

        public string ClientApiVersion { get; set; }

        public string CashierVersion { get; set; }

        public string EnvVersion { get; set; }

        public string BaiduAppId { get; set; }

        public string BaiduAppSecret { get; set; }

        public string SystemDomain { get; set; }

        public string RequestUrl { get; set; }
    }
}
