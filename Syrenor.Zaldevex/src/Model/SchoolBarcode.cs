/*
 * Pairs a barcode value with a display label.
 */
namespace Syrenor.Zaldevex.Model
{
    public class SchoolBarcode
    {
        public SchoolBarcode()
        {
        }

        public string Barcode { get; set; }

        public string BarcodeLabel { get; set; }
    }
}
