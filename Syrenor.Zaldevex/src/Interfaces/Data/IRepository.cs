/*
 * Exposes a settable OLE DB connection and transaction, which every repository extending this
 * interface carries.
 */
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Interfaces.Data
{
	public interface IRepository
	{
		OleDbConnection CurrentConnection { get; set; }
		OleDbTransaction CurrentTransaction { get; set; }
	}
}
