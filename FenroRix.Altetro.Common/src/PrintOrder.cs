/*
 * Prints every order good on one ticket through PrintGood; Order.Goods is used as is, so the
 * printer's GoodIds filter does not apply here.
 */
namespace FenroRix.Altetro.Common;

public abstract class PrintOrder<TOrder, TGood>(PrinterDto printer, PrintContentDto<TOrder> dto) : PrintBackground<TOrder, TGood>(printer, dto)
where TOrder : BaseOrderDto<TGood>
where TGood : BaseOrderGoodDto
{
    public override void Print()
    {
        PrintHeader();
        Order.Goods.ForEach(PrintGood);
        PrintFooter();
        Send();
    }
}
