/*
 * Base for back-of-house tickets that print only the goods assigned to one printer. The
 * constructor flattens the order into GoodContents once; subclasses choose how many tickets to
 * print from that list, drawing each entry with PrintContent and adding the return-mode title
 * through PrintHeader. IsContainer parses the printer's GoodIds again on every check.
 */
namespace FenroRix.Altetro.Common;

public abstract class PrintBackground<TOrder, TGood> : PrintBase<TOrder, TGood>
where TOrder : BaseOrderDto<TGood>
where TGood : BaseOrderGoodDto
{
    protected List<PrintGoodContent> GoodContents { get; } = [];

    /// <summary>
    /// For a set-meal good only the children are matched; the parent's own GoodId is never checked.
    /// A child named Rice under a parent named Combo prints as "Rice[Combo]" and takes the parent's
    /// description, quantity and remark.
    /// </summary>
    public PrintBackground(PrinterDto printer, PrintContentDto<TOrder> dto) : base(printer, dto)
    {
        Order.Goods.ForEach(good =>
        {
            if (good.Setmeal.IsEmpty())
            {
                if (!IsContainer(good.GoodId)) return;
                GoodContents.Add(new PrintGoodContent
                {
                    Name = good.Name,
                    Description = good.Description,
                    Quantity = good.Quantity,
                    Remark = good.Remark
                });
                return;
            }

            good.Setmeal.ForEach(child =>
            {
                if (!IsContainer(child.Id)) return;
                GoodContents.Add(new PrintGoodContent
                {
                    Name = child.Name + "[" + good.Name + "]",
                    Description = good.Description,
                    Quantity = good.Quantity,
                    Remark = good.Remark
                });
            });
        });
    }

    protected virtual void PrintContent(PrintGoodContent content)
    {
        SetFontSize(2);
        var name = content.Name;
        if (!content.Description.IsEmpty())
        {
            name = content.Name + "(" + content.Description + ")";
        }

        var quantity = "*" + content.Quantity;
        LeftRightLine(quantity, name, true);
        if (!string.IsNullOrEmpty(content.Remark))
        {
            Add("备注：" + content.Remark);
        }
    }

    protected override void PrintHeader()
    {
        if(PrintOption.Mode != PrintMode.Return) return;
        SetCenter();
        SetFontSize(2);
        Add("退菜单");
        SetFontSize(1);
        SetLeft();
    }

    protected bool IsContainer(Guid id)
    {
        return Printer.Info.GoodIds.Any(a => Guid.Parse(a) == id);
    }
}
