/*
 * Prints a separate ticket for each filtered good content, running header, content, footer and
 * Send for each one, so Send's buffer clear keeps the tickets apart.
 */
namespace FenroRix.Altetro.Common;

public abstract class PrintGood<TOrder, TGood>(PrinterDto printer, PrintContentDto<TOrder> dto) : PrintBackground<TOrder, TGood>(printer, dto)
where TOrder : BaseOrderDto<TGood>
where TGood : BaseOrderGoodDto
{
    public override void Print()
    {
        GoodContents.ForEach(content =>
        {
            PrintHeader();
            PrintContent(content);
            PrintFooter();
            Send();
        });
    }
}
