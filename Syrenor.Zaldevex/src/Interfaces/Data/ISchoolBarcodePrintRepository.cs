/*
 * Manages barcode print records with int keys. Insert returns an int and Delete takes an int
 * sbpId.
 */
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface ISchoolBarcodePrintRepository : IBaseReadableRepository<SchoolBarcodePrint>, IRepository
	{
		int Insert(SchoolBarcodePrint schoolBarcodePrint);
		void Delete(int sbpId);
	}
}
