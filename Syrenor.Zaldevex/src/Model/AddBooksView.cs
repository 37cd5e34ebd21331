#region Includes

using System;
using System.Diagnostics;
#endregion

namespace Syrenor.Zaldevex.Model
{
/// <summary>
/// Flat view of one book entry. Optional fields use nullable types, so null means "not supplied"
/// and stays distinct from zero or false.
/// </summary>
public class AddBooksView
{
		#region Model Properties

		/// <summary>
		/// Hidden from the debugger so an inspected instance lists each value once, through its
		/// property.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string isbn;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string title;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string author;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string classCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string subjDescription;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string formatCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mediaCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string schemeCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string schemeDesc;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string seriesDesc;
		/// <summary>
		/// Also kept as text, so level values that are not numeric are carried through unchanged.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string levelNo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string publisherName;
		/// <summary>
		/// Kept as text rather than a number, so a year is stored exactly as entered and is never
		/// parsed or range-checked here.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string publicationYear;
		/// <summary>
		/// Nullable so a missing price stays null instead of becoming 0.00, which would read as a
		/// free book.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		decimal? price;
		/// <summary>
		/// Nullable short: null means no minimum is set, while 0 is a real value. Any other value
		/// must fit in -32768 to 32767.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		short? yearNoMinAllowed;
		/// <summary>
		/// Nullable, so a null value is a third state, separate from true and false.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool? referenceInd;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string createdBy;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DateTime? dateCreated;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string updatedBy;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DateTime? lastUpdated;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string barcode;
		/// <summary>
		/// Holds a catalogue status code. The known codes are the constants on BdCatalogueStatus,
		/// such as "NEW" or "ACTIVE", but nothing here enforces that.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string catStsCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string libraryCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string locnCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool? fictionInd;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string printLabel;
		/// <summary>
		/// Stored separately from Isbn and not derived from it, so the two values can disagree
		/// unless the caller keeps them in step.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string isbn10;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string tags;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string subjDescription2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string classCode2;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string illustrator;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string accelReaderRef;

		/// <summary>Gets or sets Isbn</summary>
		public string Isbn
		{
			// If CsvHelper reads or writes this type, it matches properties by name by default, so
			// renaming a property changes the column it maps to.
			get { return isbn; }
			set { isbn = value; }
		}
		/// <summary>Gets or sets Title</summary>
		public string Title
		{
			get { return title; }
			set { title = value; }
		}
		/// <summary>Gets or sets Author</summary>
		public string Author
		{
			get { return author; }
			set { author = value; }
		}
		/// <summary>Gets or sets Class Code</summary>
		public string ClassCode
		{
			get { return classCode; }
			set { classCode = value; }
		}
		/// <summary>Gets or sets Subj Description</summary>
		public string SubjDescription
		{
			get { return subjDescription; }
			set { subjDescription = value; }
		}
		/// <summary>Gets or sets Format Code</summary>
		public string FormatCode
		{
			get { return formatCode; }
			set { formatCode = value; }
		}
		/// <summary>Gets or sets Media Code</summary>
		public string MediaCode
		{
			get { return mediaCode; }
			set { mediaCode = value; }
		}
		/// <summary>Gets or sets Scheme Code</summary>
		public string SchemeCode
		{
			get { return schemeCode; }
			set { schemeCode = value; }
		}
		/// <summary>Gets or sets Scheme Desc</summary>
		public string SchemeDesc
		{
			get { return schemeDesc; }
			set { schemeDesc = value; }
		}
		/// <summary>Gets or sets Series Desc</summary>
		public string SeriesDesc
		{
			get { return seriesDesc; }
			set { seriesDesc = value; }
		}
		/// <summary>Gets or sets Level No</summary>
		public string LevelNo
		{
			get { return levelNo; }
			set { levelNo = value; }
		}
		/// <summary>Gets or sets Publisher Name</summary>
		public string PublisherName
		{
			get { return publisherName; }
			set { publisherName = value; }
		}
		/// <summary>Gets or sets Publication Year</summary>
		public string PublicationYear
		{
			get { return publicationYear; }
			set { publicationYear = value; }
		}
		/// <summary>Gets or sets Price</summary>
		public decimal? Price
		{
			get { return price; }
			set { price = value; }
		}
		/// <summary>Gets or sets Year No Min Allowed</summary>
		public short? YearNoMinAllowed
		{
			get { return yearNoMinAllowed; }
			set { yearNoMinAllowed = value; }
		}
		/// <summary>Gets or sets Reference Ind</summary>
		public bool? ReferenceInd
		{
			get { return referenceInd; }
			set { referenceInd = value; }
		}
		/// <summary>Gets or sets Created By</summary>
		public string CreatedBy
		{
			get { return createdBy; }
			set { createdBy = value; }
		}
		/// <summary>Gets or sets Date Created</summary>
		public DateTime? DateCreated
		{
			get { return dateCreated; }
			set { dateCreated = value; }
		}
		/// <summary>Gets or sets Updated By</summary>
		public string UpdatedBy
		{
			get { return updatedBy; }
			set { updatedBy = value; }
		}
		/// <summary>Gets or sets Last Updated</summary>
		public DateTime? LastUpdated
		{
			get { return lastUpdated; }
			set { lastUpdated = value; }
		}
		/// <summary>Gets or sets Barcode</summary>
		public string Barcode
		{
			get { return barcode; }
			set { barcode = value; }
		}
		/// <summary>Gets or sets Cat Sts Code</summary>
		public string CatStsCode
		{
			get { return catStsCode; }
			set { catStsCode = value; }
		}
		/// <summary>Gets or sets Library Code</summary>
		public string LibraryCode
		{
			get { return libraryCode; }
			set { libraryCode = value; }
		}
		/// <summary>Gets or sets Locn Code</summary>
		public string LocnCode
		{
			get { return locnCode; }
			set { locnCode = value; }
		}
		/// <summary>Gets or sets Fiction Ind</summary>
		public bool? FictionInd
		{
			get { return fictionInd; }
			set { fictionInd = value; }
		}
		/// <summary>Gets or sets Print Label</summary>
		public string PrintLabel
		{
			get { return printLabel; }
			set { printLabel = value; }
		}
		/// <summary>Gets or sets Isbn10</summary>
		public string Isbn10
		{
			get { return isbn10; }
			set { isbn10 = value; }
		}
		/// <summary>Gets or sets Tags</summary>
		public string Tags
		{
			get { return tags; }
			set { tags = value; }
		}
		/// <summary>Gets or sets Subj Description2</summary>
		public string SubjDescription2
		{
			get { return subjDescription2; }
			set { subjDescription2 = value; }
		}
		/// <summary>Gets or sets Class Code2</summary>
		public string ClassCode2
		{
			get { return classCode2; }
			set { classCode2 = value; }
		}
		/// <summary>Gets or sets Illustrator</summary>
		public string Illustrator
		{
			get { return illustrator; }
			set { illustrator = value; }
		}
		/// <summary>Gets or sets Accel Reader Ref</summary>
		public string AccelReaderRef
		{
			get { return accelReaderRef; }
			set { accelReaderRef = value; }
		}
		#endregion
	}}
