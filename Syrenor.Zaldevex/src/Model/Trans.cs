/*
 * Holds one loan of a barcoded item: who borrowed it and when it is due, whether and by whom it
 * was returned, lost or marked damaged, and the borrower's class, year, gender and names for
 * display.
 */
using System;

namespace Syrenor.Zaldevex.Model
{
	public class Trans
	{
		public Trans()
		{
		}
		
		public long TrnId { get; set; }
		public string Barcode { get; set; }
		public long? PersonId { get; set; }
		public DateTime DateBorrowed { get; set; }
		public DateTime DueDate { get; set; }
		public DateTime? DateReturned { get; set; }
		public DateTime? DateLost { get; set; }
		public string ClsCode { get; set; }
		public string YearCode { get; set; }
		public short? YearNo { get; set; }
		public string Gender { get; set; }
		public DateTime? DateCreated { get; set; }
		public string CreatedBy { get; set; }
		public DateTime? LastUpdated { get; set; }
		public string UpdatedBy { get; set; }
		public bool Damaged { get; set; }
		public string DamageRecordedBy { get; set; }
		public DateTime? DamageDateEntered { get; set; }
		public bool? DamagedRepairable { get; set; }
		public string ReturnedBy { get; set; }
		public string LossRecordedBy { get; set; }
		public string FirstNames { get; set; }
		public string Surname { get; set; }
		public string BorrowerName
		{
			get
			{
				string n;
				
				// Blank or whitespace-only first names count as missing, so Surname "Lee" alone
				// gives "Lee", otherwise "Lee, Ann"; a null Surname with first names yields ",
				// Ann".
				if (String.IsNullOrWhiteSpace(FirstNames))
				{
					n = Surname;
				}
				else
				{
					n = Surname + ", " + FirstNames;
				}
				return n;
			}
		}
	}
}
