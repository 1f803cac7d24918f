/*
 * Holds one good's printable fields: name, specification text, taste remark and quantity.
 */
namespace FenroRix.Altetro.Common
{
    public class PrintGoodContent
    {
        public string Name { get; set; }

        /// <summary>
        /// 商品规格
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 商品口味
        /// </summary>
        public string Remark { get; set; }

        public int Quantity { get; set; }
    }
}
