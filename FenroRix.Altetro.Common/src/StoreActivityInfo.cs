/*
 * Definition of a store promotion: name, type, start and end dates and weekdays as strings, valid
 * days, discount, target goods, amount, minimum spend, related activity names and an enable flag.
 * No parsing or checks happen here.
 */
namespace FenroRix.Altetro.Common
{
    public class StoreActivityInfo
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string[] Weekday { get; set; }
        public int ValidDays { get; set; }
        public double Discount { get; set; }
        public string[] Goods { get; set; }
        public double Amount { get; set; }
        public double MinConsum { get; set; }
        public string[] ActivityNames { get; set; }
        public bool IsEnable { get; set; }
    }
}
