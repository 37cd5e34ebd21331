using System.Collections.Generic;

namespace Syrenor.Zaldevex.Model {
  /// <summary>
  /// One book read from a school library export, keeping the raw source line alongside the parsed
  /// fields.
  /// </summary>
  public class SchoolLibraryBookImport {
    /// <summary>
    /// The full record for the book coming from the school library.
    /// </summary>
    public string SourceRecord { get; set; }

    /// <summary>
    /// The book barcode number.
    /// </summary>
    public string Barcode { get; set; }

    /// <summary>
    /// The book ISBN number.
    /// </summary>
    public string Isbn { get; set; }

    /// <summary>
    /// The book subject.
    /// </summary>
    public string Subject { get; set; }

    /// <summary>
    /// The listed price for the book.
    /// </summary>
    public decimal Price { get; set; }

    /// <summary>
    /// The book publisher name.
    /// </summary>
    public string Publisher { get; set; }

    /// <summary>
    /// The book publication year.
    /// </summary>
    public string PublicationYear { get; set; }

    /// <summary>
    /// The book format.
    /// </summary>
    public string Format { get; set; }

    /// <summary>
    /// A list of keywords/terms that can be used to index this book.
    /// </summary>
    public IEnumerable<string> Keywords { get; set; }
  }
}
