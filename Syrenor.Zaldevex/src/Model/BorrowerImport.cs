/*
 * One borrower row read from an import CSV, with every column kept as a string for later checking.
 */
namespace Syrenor.Zaldevex.Model
{
    public class BorrowerImport
    {
        public string ClsCode { get; set; }
        public string Surname { get; set; }
        public string FirstNames { get; set; }
        public string Gender { get; set; }
        public string Barcode { get; set; }
        public string Notes { get; set; }
    }
}
