/*
 * Extra details of an in-store order: opening and submitting user ids, cashier name, order and
 * payment remarks, cancel reason, pay code, discount amount, the offers applied and invoice data.
 * OfferMode holds each offer's name, numeric type, amount and discount. InvoicingInfo holds the
 * invoice name, tax text, amount and remark.
 */
namespace FenroRix.Altetro.Common;

public class StoreOrderInfo
{
    public Guid? OpenUserId { get; set; }
    public Guid? SubmitUserId { get; set; }
    public string CashierName { get; set; }
    public string Remark { get; set; }
    public string PaymentRemark { get; set; }
    public string CancelReason { get; set; }
    public string PayCode { get; set; }
    public double DiscountAmount { get; set; }
    public List<OfferMode> OffersCollection { get; set; }
    public InvoicingInfo TaxInfo { get; set; }
}

public class OfferMode
{
    public string Name { get; set; }
    public int Type { get; set; }
    public double Amount { get; set; }
    public double Discount { get; set; }
}

public class InvoicingInfo
{
    public string Name { get; set; }
    public string Tax { get; set; }
    public double Amount { get; set; }
    public string Remark { get; set; }
}
