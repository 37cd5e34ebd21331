namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// The loans report by the borrowers' gender: the loans of each book (bm) at each library and location,
    /// summed per gender and day (bci, the day as dcrt), with the book's subject (sc). The caller
    /// appends the filters on bci.
    /// </summary>
    public partial class RefBookTransViewByGenderRepository
    {
        private const string SQL_SELECT_FOR_DATE_RANGE_AND_LOCATION =
            @"SELECT [bci].[isbn], [bm].[title], [bm].[author], [bci].[branchCode], [bci].[locnCode], [bm].[cls] AS ClassCode,
                [sc].[subjectDesc], [bm].[yearOfPublication], [bci].[isActive], [bci].[gender], [bci].[BookCount],
                [bci].[TransCount], [bci].[TransRenewalCount], [bci].[LastBorrowed], [bci].[FirstBorrowed], [bci].[dcrt]
            FROM ((SELECT c.isbn, c.lib_code AS branchCode, c.locn_code AS locnCode, s.SearchInd AS isActive,
                        t.GENDER AS gender, datetime(date(t.DateBorrowed)) AS dcrt,
                        COUNT(DISTINCT c.barcode) AS BookCount, COUNT(t.TRAN_ID) AS TransCount,
                        SUM((SELECT COUNT(*) FROM tblRenewals r WHERE r.TrnId = t.TRAN_ID)) AS TransRenewalCount,
                        MAX(t.DateBorrowed) AS LastBorrowed, MIN(t.DateBorrowed) AS FirstBorrowed
                    FROM (tblTrans t INNER JOIN catalogue c ON c.barcode = t.Barcode)
                        INNER JOIN Bd_CatalogueStatus s ON s.CatStsCode = c.cat_sts_code
                    GROUP BY c.isbn, c.lib_code, c.locn_code, s.SearchInd, t.GENDER, datetime(date(t.DateBorrowed))) AS bci
                INNER JOIN (SELECT Isbn AS isbn, Title AS title, Author AS author, ClassCode AS cls,
                        SubjectDescription AS subjectDesc, PublicationYear AS yearOfPublication FROM RefBook) AS bm
                    ON bm.isbn = bci.isbn)
                LEFT JOIN (SELECT CLASS_CODE AS cls, SUBJECT_DESCRIPTION AS subjectDesc FROM REF_SUBJECT) AS sc
                    ON sc.cls = bm.cls AND sc.subjectDesc = bm.subjectDesc
            WHERE ";
    }
}
