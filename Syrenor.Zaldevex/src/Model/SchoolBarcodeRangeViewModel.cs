/*
 * Holds the first and last barcode of a range as plain strings.
 */
namespace Syrenor.Zaldevex.Model {
  public class SchoolBarcodeRangeViewModel {
    public string RangeFrom { get; set; }
    public string RangeTo { get; set; }
  }
}
