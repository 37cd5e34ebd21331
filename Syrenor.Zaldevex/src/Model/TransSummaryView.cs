/*
 * One row of borrowing statistics for a pupil, carrying year, class, gender and library codes with
 * descriptions and sort orders; the counts are set from outside and the getters derive totals,
 * percentages and a score.
 */
namespace Syrenor.Zaldevex.Model
{
	public class TransSummaryView
	{
		public TransSummaryView()
		{
		}
		
		public long? PersonId { get; set; }
		public string PupilFirstNames { get; set; }
		public string PupilSurname { get; set; }
		public string PupilName
		{
			get
			{
				return PupilSurname + ", " + PupilFirstNames;
			}
		}
		
		public string YearCode { get; set; }
		public string YearDescription { get; set; }
		public short? YearSortOrder { get; set; }
		
		public string ClsCode { get; set; }
		public string ClsDescription { get; set; }
		public short? ClsSortOrder { get; set; }
		
		public string Gender { get; set; }
		public string GenderDescription { get; set; }
		public short? GenderSortOrder { get; set; }
		
		public string LibraryCode { get; set; }
		public string LibraryDescription { get; set; }
		public short? LibrarySortOrder { get; set; }
		
		public int BorrowedCount { get; set; }
		public int RenewalsCount { get; set; }
		
		public int TotalBorrowedCount
		{
			get
			{
				return BorrowedCount + RenewalsCount;
			}
		}
		
		public int LateCount { get; set; }
		
		public short LatePercent
		{
			get
			{
				
				// Percentages divide by BorrowedCount only, not renewals, and truncate: 2 late of
				// 3 gives 200 / 3 = 66; zero borrowed returns 0 instead of dividing by zero.
				return BorrowedCount == 0 ? (short)0 : (short)(100 * LateCount / BorrowedCount);
			}
		}
		
		public int DamagedCount { get; set; }
		
		public short DamagedPercent
		{
			get
			{
				
				return BorrowedCount == 0 ? (short)0 : (short)(100 * DamagedCount / BorrowedCount);
			}
		}
		
		
		public int LostCount { get; set; }
		
		public short LostPercent
		{
			get
			{
				
				return BorrowedCount == 0 ? (short)0 : (short)(100 * LostCount / BorrowedCount);
			}
		}
		
		public int PupilScore
		{
			get
			{
				// Each borrowing or renewal earns 2 and each late, damaged or lost item costs 3, 4
				// or 5: 5 borrowed, 1 renewal, 1 late gives 12 - 3 = 9; negatives clamp to 0.
				int p = (TotalBorrowedCount * 2) - (LateCount * 3) - (DamagedCount * 4) - (LostCount * 5);
				if (p < 0)
				{
					p = 0;
				}
				return p;
			}
		}
	}
}
