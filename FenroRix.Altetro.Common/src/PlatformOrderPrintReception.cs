/*
 * Builds the front-desk receipt for platform orders. The header stacks several small virtual
 * steps: source and day number, a reprint mark, the title, remark, invoice data, store name, time
 * and code. The footer adds the packaging and delivery fees, discounts, tableware, the total, the
 * recipient, then a QR code and, for the Eleme and Meituan sources, a barcode. Each step is
 * protected and mostly virtual, so subclasses can replace one part without rewriting the sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenroRix.Altetro.Common
{
    public class PlatformOrderPrintReception : PrintReception<PlatformOrderDto, PlatformOrderGood>
    {
        public PlatformOrderPrintReception(PrinterDto printer, PrintContentDto<PlatformOrderDto> dto) : base(printer,
            dto)
        {
        }


        /// <summary>
        /// Goods are read from Order.Info rather than the order's own list, because platform orders
        /// keep their items there.
        /// </summary>
        protected override List<PlatformOrderGood> Goods => Order.Info.Goods;

        protected override void PrintHeader()
        {
            PrintSource();
            PrintReprintFlag();
            // Reset comes after the large source line and reprint mark, so the title prints in
            // default formatting.
            Reset();
            Add("前台小票");
            SetSplit("", "-");
            PrintRemark();
            PrintTax();
            PrintStoreName();

            // CreatedTime must be set; .Value throws when it is null.
            Add("下单时间: " + Order.CreatedTime.Value.ToTimeStr());
            Add("订单编号: " + Order.Code);
        }

        protected override void PrintFooter()
        {
            // 包装费
            PrintPackage();
            // 配送费
            if (Order.Freight > 0)
            {
                LeftRightLine("配送费", "￥" + Math.Round(Order.Freight, 2), false);
            }

            //优惠详情
            PrintActivities();

            LeftRightLine("餐具选项", Order.Info.TablewareOption, false);

            // 应收
            PrintFee();

            SetSplit("", "*");

            PrintAddress();


            PrintQrCode();
        }

        /// <summary>
        /// 打印二维码
        /// </summary>
        protected virtual void PrintQrCode()
        {
            SetCenter();
            // The QR code encodes the configured request URL followed by the order-ready path and
            // the order Id.
            var qrStr = SettingHelper.AppSettings.RequestUrl + "/api/open/orderReady/" + Order.Id;
            var bytes = ImageEx.GenerateQRCode(qrStr, 200, 200, 1);

            Add(bytes);

            // The barcode content is a one-letter source prefix followed by the encoded
            // OrderIdView in reversed character order. Sources other than Eleme and Meituan get no
            // barcode.
            if (Order.OrderSource == PlatformOrderSource.Eleme.ToString())
            {
                var encodedId = ImageEx.To58(Order.OrderIdView);
                var barcodeReverse = "E";

                // Appending each character of the reversed sequence builds the string back to
                // front; an encoded value "abc" gives "Ecba".
                encodedId.Reverse().ForEach(a =>
                {
                    barcodeReverse += a;
                });

                var buff = ImageEx.GenerateBarcode(barcodeReverse, 580, 120);

                Add(buff);
            }
            else if (Order.OrderSource == PlatformOrderSource.Meituan.ToString())
            {
                var encodedId = ImageEx.To62(Order.OrderIdView);
                var barcodeReverse = "M";

                encodedId.Reverse().ForEach(a =>
                {
                    barcodeReverse += a;
                });

                var buff = ImageEx.GenerateBarcode(barcodeReverse, 580, 120);

                Add(buff);
            }
        }

        /// <summary>
        /// 打印包装费
        /// </summary>
        protected virtual void PrintPackage()
        {
            // A zero packaging price is skipped. Any non-zero value, including a negative one,
            // prints unformatted.
            if (Order.PackagePrice == 0)
            {
                return;
            }

            LeftRightLine("包装费", Order.PackagePrice.ToString(), false);
        }

        /// <summary>
        /// 打印补打标记
        /// </summary>
        protected virtual void PrintReprintFlag()
        {
            // A PrintTimes value of 0 counts as a first print. Any other value adds the reprint
            // mark.
            if (Order.Info.PrintTimes == 0)
            {
                return;
            }

            Add("（补打）");
        }

        /// <summary>
        /// 打印预计送达时间
        /// </summary>
        protected virtual void PrintDeliveryTime()
        {
            if (Order.Info.DeliveryTime is null)
            {
                return;
            }

            SetLeft();
            Add("预计送达时间：" + Order.Info.DeliveryTime.Value.ToString("HH:mm"));
        }

        /// <summary>
        /// 打印备注
        /// </summary>
        protected virtual void PrintRemark()
        {
            if (Order.Info.Caution.IsEmpty())
            {
                return;
            }

            // The larger font set here stays on until a later step changes it, such as the Reset
            // in PrintStoreName.
            SetFontSize(2);
            Add("备注：" + Order.Info.Caution);
        }

        /// <summary>
        /// 打印优惠详情
        /// </summary>
        protected virtual void PrintActivities()
        {
            // A null or empty list prints nothing. Otherwise each activity prints as a negative
            // amount beside its remark.
            if (Order.Info.Activities == null || !Order.Info.Activities.Any())
            {
                return;
            }

            Order.Info.Activities.ForEach(activity =>
            {
                LeftRightLine(activity.Remark, "-￥" + activity.ReduceFee, false);
            });
        }

        /// <summary>
        /// 打印金额
        /// </summary>
        protected virtual void PrintFee()
        {
            LongitudinalDouble();
            LeftRightLine("订单金额", "￥" + Order.ReceiveCost, false);

            ZoomCancel();
        }

        /// <summary>
        /// 打印地址、联系人等
        /// </summary>
        protected virtual void PrintAddress()
        {
            LongitudinalDouble();
            Add(Order.Info.RecipientName);
            Add(Order.Info.RecipientPhone);
            Add(Order.Info.RecipientAddress);
            ZoomCancel();
        }

        /// <summary>
        /// 打印店名
        /// </summary>
        protected virtual void PrintStoreName()
        {
            SetCenter();
            SetFontSize(2);
            Add(Order.StoreName);

            // Reset clears the large, centred store-name formatting before the time and code
            // lines.
            Reset();
            NextLine(1);
        }

        /// <summary>
        /// 打印来源单号
        /// </summary>
        protected void PrintSource()
        {
            // This line pads DayNo to three digits, so 7 prints as #007, unlike the four-digit
            // padding on the kitchen tickets.
            var source = Order.OrderSource.GetSourceName() + "  #" + Order.DayNo.ToString().PadLeft(3, '0');

            SetCenter();
            SetFontSize(2);
            Add(source);
        }

        /// <summary>
        /// 打印税号相关
        /// </summary>
        protected virtual void PrintTax()
        {
            // Invoice data prints only when both the taxpayer id and the invoice title are
            // non-empty.
            if (Order.Info.TaxpayerId.IsEmpty() || Order.Info.InvoiceTitle.IsEmpty())
            {
                return;
            }

            SetFontSize(2);
            Add("开票信息：" + Order.Info.InvoiceTitle + "，" + Order.Info.TaxpayerId);
        }
    }
}
