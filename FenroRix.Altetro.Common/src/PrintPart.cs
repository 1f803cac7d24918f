/*
 * Prints one ticket per portion. Each filtered good is copied with Quantity 1 and printed Quantity
 * times, and Number holds the 1-based copy index for the hooks. Quantity 3 gives three tickets and
 * zero gives none; the copy leaves GoodContents unchanged.
 */
namespace FenroRix.Altetro.Common;

public abstract class PrintPart<TOrder, TGood>(PrinterDto printer, PrintContentDto<TOrder> dto) : PrintBackground<TOrder, TGood>(printer, dto)
where TOrder : BaseOrderDto<TGood>
where TGood : BaseOrderGoodDto
{
    protected int Number { get; private set; }

    public override void Print()
    {
        GoodContents.ForEach(content =>
        {
            var tmp = JsonEx.Copy(content);
            tmp.Quantity = 1;
            for (var i = 0; i < content.Quantity; i++)
            {
                Number = i + 1;
                PrintHeader();
                PrintContent(tmp);
                PrintFooter();
                Send();
            }
        });
    }
}
