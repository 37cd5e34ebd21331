#region Includes

using System.Diagnostics;
#endregion

namespace Syrenor.Zaldevex.Model
{
/// <summary>
/// To track application backups
/// </summary>
public class BackupHistory
{
		#region Model Properties

		/// <summary>
		/// Both ids are plain longs with no nullable form, so an unset id reads as 0 rather than
		/// null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long bhId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		long baId;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string notes;

		/// <summary>Gets or sets Bh Id</summary>
		public long BhId
		{
			get { return bhId; }
			set { bhId = value; }
		}
		/// <summary>Gets or sets Ba Id</summary>
		public long BaId
		{
			get { return baId; }
			set { baId = value; }
		}
		/// <summary>Gets or sets Notes</summary>
		public string Notes
		{
			get { return notes; }
			set { notes = value; }
		}
		#endregion
	}}
