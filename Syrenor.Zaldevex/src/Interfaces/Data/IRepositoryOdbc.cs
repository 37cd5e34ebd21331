/*
 * Holds the same settable connection and transaction pair as IRepository, but typed for ODBC
 * instead of OLE DB.
 */
using System.Data.Odbc;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRepositoryOdbc
	{
		OdbcConnection CurrentConnection { get; set; }
		OdbcTransaction CurrentTransaction { get; set; }
	}
}
