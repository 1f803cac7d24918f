namespace FenroRix.Altetro.Common;

/// <summary>
/// Typed as object so the caller can pass a colour in any form the QR code renderer accepts.
/// </summary>
public class QrCodeParamDto
{
    /// <summary>
    /// 线条颜色
    /// </summary>
    public object LineColor { get; set; }
}
