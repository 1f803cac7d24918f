namespace FenroRix.Altetro.Common;

/// <summary>
/// Order and printer helpers.
/// </summary>
public static class AltetroEx
{
    /// <summary>
    /// False for a pre-order: an appointment more than one hour after the order was created
    /// counts as outside the print-time window, as the receipt's appointment line does.
    /// </summary>
    public static bool IsWithinPrintTime(OutOrderDto order)
    {
        var (date, _) = GetAppointmentTime(order);
        return date == null || date <= (order.CreatedTime ?? DateTimeOffset.Now).AddHours(1);
    }

    /// <summary>
    /// The appointment text is the order's DeliveryTime, else the info's delivery or pick-up
    /// time. The date is set only when that text parses as a time.
    /// </summary>
    public static (DateTimeOffset? appointmentDate, string appointmentTime) GetAppointmentTime(OutOrderDto order)
    {
        var text = new[] { order.DeliveryTime, order.Info?.DeliveryTime, order.Info?.SelfTime }.FirstOrDefault(a => !a.IsEmpty()) ?? "";
        return (DateTimeOffset.TryParse(text, out var date) ? date : null, text);
    }

    public static string GetSourceName(this string orderSource) => orderSource switch
    {
        nameof(PlatformOrderSource.Meituan) => "美团",
        nameof(PlatformOrderSource.Eleme) => "饿了么",
        nameof(PlatformOrderSource.Jingdong) => "京东",
        _ => orderSource
    };

    /// <summary>
    /// Characters per line: 32 on 58 mm paper, 48 on 80 mm.
    /// </summary>
    public static int ToPrintFormat(this PrinterFormat f) => f == PrinterFormat.M58 ? 32 : 48;
}
