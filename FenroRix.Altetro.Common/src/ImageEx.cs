using System.Numerics;
using ZXing;
using ZXing.Common;

namespace FenroRix.Altetro.Common;

/// <summary>
/// QR codes and barcodes as ESC/POS raster images, and base-58/62 text.
/// </summary>
public static class ImageEx
{
    public static byte[] GenerateQRCode(string content, int width, int height, int margin) =>
        ToRaster(new MultiFormatWriter().encode(content, BarcodeFormat.QR_CODE, width, height,
            new Dictionary<EncodeHintType, object> { [EncodeHintType.MARGIN] = margin }));

    /// <summary>
    /// A Code 128 barcode.
    /// </summary>
    public static byte[] GenerateBarcode(string content, int width, int height) =>
        ToRaster(new MultiFormatWriter().encode(content, BarcodeFormat.CODE_128, width, height));

    public static string To58(string s) => ToBase(s, "123456789ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz");

    public static string To62(string s) => ToBase(s, "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz");

    /// <summary>
    /// A numeric string in the given alphabet, most significant digit first.
    /// </summary>
    private static string ToBase(string s, string alphabet)
    {
        var n = BigInteger.Parse(s);
        var result = "";
        do
        {
            result = alphabet[(int)(n % alphabet.Length)] + result;
            n /= alphabet.Length;
        } while (n > 0);
        return result;
    }

    /// <summary>
    /// GS v 0: each row is packed 8 dots a byte, most significant bit leftmost, 1 = black.
    /// </summary>
    private static byte[] ToRaster(BitMatrix matrix)
    {
        var rowBytes = (matrix.Width + 7) / 8;
        var buffer = new List<byte> { 0x1D, 0x76, 0x30, 0, (byte)rowBytes, (byte)(rowBytes >> 8), (byte)matrix.Height, (byte)(matrix.Height >> 8) };
        for (var y = 0; y < matrix.Height; y++)
        {
            var row = new byte[rowBytes];
            for (var x = 0; x < matrix.Width; x++)
                if (matrix[x, y]) row[x / 8] |= (byte)(0x80 >> (x % 8));
            buffer.AddRange(row);
        }
        return buffer.ToArray();
    }
}
