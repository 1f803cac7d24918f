/*
 * Customer receipt printer. The header shows the day number when present, followed by the
 * PrintTitle hook for subclasses. The body lists Goods at size 2 under a split line, and the
 * footer shows totals in double mode. The footer replaces the base one, so the base footer's line
 * feeds are not added.
 */
namespace FenroRix.Altetro.Common;

public class PrintReception<TOrder, TGood>(PrinterDto printer, PrintContentDto<TOrder> dto) : PrintBase<TOrder, TGood>(printer, dto)
where TOrder : BaseOrderDto<TGood>
where TGood : BaseOrderGoodDto
{
    protected override void PrintHeader()
    {
        SetCenter();
        SetFontSize(2);
        if (Order.DayNo != null)
            Add("当日流水：" + Order.DayNo.ToString().PadLeft(4, '0'));
        PrintTitle();
        SetFontSize();
        SetLeft();
    }

    protected override void PrintBody()
    {
        SetLeft();
        SetSplit("商品");
        SetFontSize(2);

        Goods.ForEach(PrintGood);

        SetFontSize();
        SetSplit();
    }

    protected override void PrintFooter()
    {
        LongitudinalDouble();
        LeftRightLine("原价", "￥" + Math.Round(Order.OriginalCost, 2));
        // The discount and received lines appear only when ReceiveCost is positive. With 100
        // original and 85.5 received, the discount line shows ￥14.5.
        if (Order.ReceiveCost > 0)
        {
            if (Order.OriginalCost - Order.ReceiveCost > 0)
                LeftRightLine("优惠", "￥" + Math.Round(Order.OriginalCost - Order.ReceiveCost, 2));
            LeftRightLine("实收", "￥" + Math.Round(Order.ReceiveCost, 2));
        }
        ZoomCancel();
    }

    protected virtual void PrintTitle()
    {
    }
}
