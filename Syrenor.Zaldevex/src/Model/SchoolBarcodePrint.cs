/*
 * Record of one barcode print run: the range printed, when it was printed, and by whom.
 */
namespace Syrenor.Zaldevex.Model {
  public class SchoolBarcodePrint {
    public int SbpId { get; set; }
    public string BarcodeFrom { get; set; }
    public string BarcodeTo { get; set; }
    public System.DateTime DatePrinted { get; set; }
    public string PrintedBy { get; set; }
  }
}
