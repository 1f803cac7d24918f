/*
 * Carries an optional title and store name for a printout.
 */
namespace FenroRix.Altetro.Common
{
    public class PrintOption
    {
        public string Title { get; set; }
        public string StoreName { get; set; }
    }
}
