// A stand-in for System.Data.OleDb.OleDbType (see OleDbConnection.cs): the types the code names,
// with the Access provider's values; Empty stands for every other type.
namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Empty = 0,
        Date = 7,
        BigInt = 20,
        DBTimeStamp = 135
    }
}
