/*
 * Data shapes for a delivery order's extra details: customer and contact data, amounts, delivery
 * and rider timing, refund records and applied activity records. Only GetTablewareDesc holds
 * logic, turning the tableware count into printable text; the rest are plain properties with no
 * validation.
 */
namespace FenroRix.Altetro.Common
{
    public class OutOrderInfo
    {
        public string UserName { get; set; }
        public double OrderAmount { get; set; }
        public string DeliveryTime { get; set; }
        public string SelfTime { get; set; }
        /// <summary>
        /// Nullable, unlike OrderAmount, so a missing tip stays distinct from zero.
        /// </summary>
        public double? Tips { get; set; }
        public string Remark { get; set; }
        public int? TablewareQuantity { get; set; }
        public string WxPayCode { get; set; }
        public DateTimeOffset? SendTime { get; set; }
        public string DeliveryId { get; set; }
        public DateTimeOffset? StartDeliveryTime { get; set; }
        public DateTimeOffset? ArriveDeliveryTime { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Address { get; set; }
        public string ErrorInfo { get; set; }
        public RiderInfo Rider { get; set; }
        public List<OutOrderRefundRecord> RefundRecords { get; set; }
        public List<OutOrderActivityRecord> Activities { get; set; }

        /// <summary>
        /// Negative counts give the merchant-decides text and zero gives the no-tableware text; any
        /// other value, e.g. 3, gives "3份". A null count matches neither the relational nor the
        /// constant pattern, so it falls to the discard arm and yields just "份", because null
        /// concatenates as empty.
        /// </summary>
        public string GetTablewareDesc()
        {
            return TablewareQuantity switch
            {
                < 0 => "商家依据餐量提供",
                0 => "无需餐具",
                _ => TablewareQuantity + "份"
            };
        }
    }

    public class OutOrderActivityRecord
    {
        public double Amount { get; set; }
        public string Type { get; set; }
        public Guid? ActivityId { get; set; }
        public string Name { get; set; }
        public string Remark { get; set; }
        public string Source { get; set; }
    }

    public class OutOrderRefundRecord
    {
        public string RefundReason { get; set; }
        public DateTimeOffset? RefundTime { get; set; }
        public string RejectReason { get; set; }
        public DateTimeOffset? OperateTime { get; set; }
        public int Refund { get; set; }
        public string RefundNo { get; set; }
        public Guid? OrderGoodId { get; set; }
        public int? Quantity { get; set; }
        public string RefundId { get; set; }
        public string Status { get; set; }
    }

    public class RiderInfo
    {
        public string Name { get; set; }
        public string Phone { get; set; }
    }
}
