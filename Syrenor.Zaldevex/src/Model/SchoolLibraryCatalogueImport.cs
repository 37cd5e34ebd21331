/*
 * One imported catalogue row, with the book fields, the import status messages and the source
 * library record it came from.
 */
namespace Syrenor.Zaldevex.Model {
  public class SchoolLibraryCatalogueImport {
    public int SlciId { get; set; }

    public string Isbn { get; set; }

    public string Barcode { get; set; }

    public string Title { get; set; }

    public string Author { get; set; }

    public string ClassCode { get; set; }

    public string SubjectDescription { get; set; }

    public bool FictionInd { get; set; }

    public string FormatCode { get; set; }

    public string MediaCode { get; set; }

    public string SchemeCode { get; set; }

    public string SeriesDescription { get; set; }

    public string LevelNo { get; set; }

    public string PublisherName { get; set; }

    /// <summary>
    /// PublicationYear, Price and YearNoMinAllowed are nullable, so a row can leave them unset
    /// rather than zero.
    /// </summary>
    public int? PublicationYear { get; set; }

    public decimal? Price { get; set; }

    public string SourceLibrary { get; set; }

    public string CatStsCode { get; set; }

    public string LibraryCode { get; set; }

    public string LocnCode { get; set; }

    public bool ReferenceInd { get; set; }

    public short? YearNoMinAllowed { get; set; }

    public string Notes { get; set; }

    /// <summary>
    /// ImportMessage and ImportDetailedMessage hold text about this row's import; OkToProcess, like
    /// the other bools, stays false until set.
    /// </summary>
    public string ImportMessage { get; set; }

    public string ImportDetailedMessage { get; set; }

    public string SourceLibraryBookRecord { get; set; }

    public bool OkToProcess { get; set; }
  }
}
