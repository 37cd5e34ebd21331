#region Includes

using System;
using System.Diagnostics;
#endregion

namespace Syrenor.Zaldevex.Model
{
/// <summary>
/// Library settings. The Default* codes are the values a new book entry starts with, for example
/// DefaultCatStsCode and AddBooksView.CatStsCode.
/// </summary>
public class AppConfig
{
		#region Model Properties

		/// <summary>
		/// Hidden from the debugger so only the properties show when an instance is inspected.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string libraryCode;
		/// <summary>
		/// A plain int with no range check, so zero or a negative value is stored as given.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int barcodeMaxLen;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool barcodeAllowAlpha;
		/// <summary>
		/// Also unchecked here, so any relationship to BarcodeMaxLen, for example 4 zeros within a
		/// maximum of 10, must be kept by the code that sets these values.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		int barcodeZerosLen;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string barcodeEditMask;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string abOnlineUserId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string abOnlinePassword;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string defaultLibraryCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string defaultLocnCode;
		/// <summary>
		/// Expected to match one of the BdCatalogueStatus codes, although nothing here checks it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string defaultCatStsCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string defaultMediaCode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string defaultFormatCode;
		/// <summary>
		/// The audit dates are nullable, so a record that was never updated keeps LastUpdated as
		/// null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DateTime? dateCreated;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string createdBy;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		DateTime? lastUpdated;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string updatedBy;

		/// <summary>Gets or sets Library Code</summary>
		public string LibraryCode
		{
			get { return libraryCode; }
			set { libraryCode = value; }
		}
		/// <summary>Gets or sets Barcode Max Len</summary>
		public int BarcodeMaxLen
		{
			get { return barcodeMaxLen; }
			set { barcodeMaxLen = value; }
		}
		/// <summary>Gets or sets Barcode Allow Alpha</summary>
		public bool BarcodeAllowAlpha
		{
			get { return barcodeAllowAlpha; }
			set { barcodeAllowAlpha = value; }
		}
		/// <summary>Gets or sets Barcode Zeros Len</summary>
		public int BarcodeZerosLen
		{
			get { return barcodeZerosLen; }
			set { barcodeZerosLen = value; }
		}
		/// <summary>Gets or sets Barcode Edit Mask</summary>
		public string BarcodeEditMask
		{
			get { return barcodeEditMask; }
			set { barcodeEditMask = value; }
		}
		/// <summary>Gets or sets Ab Online User Id</summary>
		public string AbOnlineUserId
		{
			get { return abOnlineUserId; }
			set { abOnlineUserId = value; }
		}
		/// <summary>Gets or sets Ab Online Password</summary>
		public string AbOnlinePassword
		{
			get { return abOnlinePassword; }
			set { abOnlinePassword = value; }
		}
		/// <summary>Gets or sets Default Library Code</summary>
		public string DefaultLibraryCode
		{
			get { return defaultLibraryCode; }
			set { defaultLibraryCode = value; }
		}
		/// <summary>Gets or sets Default Locn Code</summary>
		public string DefaultLocnCode
		{
			get { return defaultLocnCode; }
			set { defaultLocnCode = value; }
		}
		/// <summary>Gets or sets Default Cat Sts Code</summary>
		public string DefaultCatStsCode
		{
			get { return defaultCatStsCode; }
			set { defaultCatStsCode = value; }
		}
		/// <summary>Gets or sets Default Media Code</summary>
		public string DefaultMediaCode
		{
			get { return defaultMediaCode; }
			set { defaultMediaCode = value; }
		}
		/// <summary>Gets or sets Default Format Code</summary>
		public string DefaultFormatCode
		{
			get { return defaultFormatCode; }
			set { defaultFormatCode = value; }
		}
		/// <summary>Gets or sets Date Created</summary>
		public DateTime? DateCreated
		{
			get { return dateCreated; }
			set { dateCreated = value; }
		}
		/// <summary>Gets or sets Created By</summary>
		public string CreatedBy
		{
			get { return createdBy; }
			set { createdBy = value; }
		}
		/// <summary>Gets or sets Last Updated</summary>
		public DateTime? LastUpdated
		{
			get { return lastUpdated; }
			set { lastUpdated = value; }
		}
		/// <summary>Gets or sets Updated By</summary>
		public string UpdatedBy
		{
			get { return updatedBy; }
			set { updatedBy = value; }
		}
		#endregion
	}}
