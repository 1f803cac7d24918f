using System.Xml.Serialization;

namespace FenroRix.Altetro.Common;

public class WechatLoginDto
{
}

/// <summary>
/// After GeneratePaymentCertificates has run, ciphertext holds the decrypted certificate text, not
/// the encrypted form.
/// </summary>
public class CertificateResultEncryptDto
{
    public string ciphertext { get; set; }

    public string nonce { get; set; }

    public string associated_data { get; set; }
}

/// <summary>
/// V2 unified order, sent as XML. key signs the request but is never sent.
/// </summary>
[XmlRoot("xml")]
public class WechatUnifiePaymentDto
{
    public string appid { get; set; }

    public string mch_id { get; set; }

    public string sub_appid { get; set; }

    public string sub_mch_id { get; set; }

    /// <summary>
    /// Without XmlIgnore the signing key would be serialized into the request body.
    /// </summary>
    [XmlIgnore]
    public string key { get; set; }

    public string sub_openid { get; set; }

    public string out_trade_no { get; set; }

    public int total_fee { get; set; }

    public string notify_url { get; set; }

    public string spbill_create_ip { get; set; }

    public string nonce_str { get; set; }

    public string sign { get; set; }

    /// <summary>
    /// Sets nonce_str, then sign: upper-case MD5 of the non-empty fields sorted by name as
    /// "k=v&amp;..." with "&amp;key=" and the key appended.
    /// </summary>
    public void Generator()
    {
        // The nonce is set before the text is built, so it is part of what gets signed. Each call
        // produces a new nonce and a new sign.
        nonce_str = Guid.NewGuid().ToString("N");
        // Null and empty values are left out, but an int is never empty, so a total_fee of 0 is
        // signed as "total_fee=0". With only appid "a" and mch_id "b" set, the text is
        // "appid=a&mch_id=b".
        var text = string.Join("&", GetType().GetProperties()
            .Where(p => p.Name is not (nameof(key) or nameof(sign)))
            .Select(p => (p.Name, Value: p.GetValue(this)?.ToString()))
            .Where(p => !string.IsNullOrEmpty(p.Value))
            .OrderBy(p => p.Name, StringComparer.Ordinal)
            .Select(p => p.Name + "=" + p.Value));
        sign = (text + "&key=" + key).ToMd5().ToUpper();
    }
}

/// <summary>
/// V2 unified order reply.
/// </summary>
[XmlRoot("xml")]
public class WechatUnifieResult
{
}

public class WechatUnifiePaymentDtoV3
{
    public string sp_appid { get; set; }

    public string sp_mchid { get; set; }

    public string sub_appid { get; set; }

    public string sub_mchid { get; set; }

    public string description { get; set; }

    public string out_trade_no { get; set; }

    public string notify_url { get; set; }

    public CommReqAmountInfo amount { get; set; }

    public PartnerJsapiReqPayerInfo payer { get; set; }
}

public class WechatRefundDto
{
    public string sub_mchid { get; set; }

    public string out_trade_no { get; set; }

    public string out_refund_no { get; set; }

    public string reason { get; set; }

    public WechatRefundAmountDto amount { get; set; }
}

public class WechatRefundAmountDto
{
    public int total { get; set; }

    public int refund { get; set; }
}

public class WechatPayResultDto
{
}

public class GoodsDetail
{
}

public class WxPayStoreInfo
{
}
