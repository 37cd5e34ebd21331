/*
 * Holds one note linked to a loan through TrnId, with NoteType holding a type code such as the
 * constants below, the note text and audit fields.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
	public class TransNote
	{
		public TransNote()
		{
		}
		
		/// <summary>
		/// Type codes for NoteType; these four are the only ones defined here.
		/// </summary>
		public const string NoteTypeLost = "LOST";
		public const string NoteTypeLateReturn = "LATERETURN";
		
		public const string NoteTypeDamaged = "DAMAGED";
		public const string NoteTypeUser = "USER";
		
		public long TrnNoteId { get; set; }
		public long TrnId { get; set; }
		public string NoteType { get; set; }
		public string Notes { get; set; }
		public DateTime? DateCreated { get; set; }
		public string CreatedBy { get; set; }
		public DateTime? LastUpdated { get; set; }
		public string UpdatedBy { get; set; }
		/// <summary>
		/// Set by the notes screen to TransactionAction.New or Edit; not stored.
		/// </summary>
		public string Action { get; set; }
	}
}
