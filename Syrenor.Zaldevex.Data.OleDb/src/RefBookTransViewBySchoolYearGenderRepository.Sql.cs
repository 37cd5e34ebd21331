namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// The loans report by school year and gender: one row per loan (bci, with the loan's date as
    /// dcrt and its copy's library, location and status), its book (bm), subject (sc) and
    /// borrower (std). The caller appends the filters on bci and the GROUP BY that sums the loans.
    /// </summary>
    public partial class RefBookTransViewBySchoolYearGenderRepository
    {
        private const string SQL_SELECT_FOR_DATE_RANGE_AND_LOCATION =
            @"SELECT [bci].[isbn], [bm].[title], [bm].[author], [bci].[branchCode], [bci].[locnCode], [bm].[cls] AS ClassCode,
                [sc].[subjectDesc], [bm].[yearOfPublication], [bci].[isActive], [std].[gender], [std].[SchoolYear],
                COUNT(DISTINCT [bci].[barcode]) AS BookCount, COUNT([bci].[trnId]) AS TransCount,
                SUM([bci].[renewals]) AS TransRenewalCount, MAX([bci].[dcrt]) AS LastBorrowed,
                MIN([bci].[dcrt]) AS FirstBorrowed, MIN([bci].[dcrt]) AS dcrt
            FROM ((((SELECT t.TRAN_ID AS trnId, c.barcode, c.isbn, t.DateBorrowed AS dcrt, c.lib_code AS branchCode,
                        c.locn_code AS locnCode, s.SearchInd AS isActive,
                        (SELECT COUNT(*) FROM tblRenewals r WHERE r.TrnId = t.TRAN_ID) AS renewals
                    FROM (tblTrans t INNER JOIN catalogue c ON c.barcode = t.Barcode)
                        INNER JOIN Bd_CatalogueStatus s ON s.CatStsCode = c.cat_sts_code) AS bci
                INNER JOIN (SELECT Isbn AS isbn, Title AS title, Author AS author, ClassCode AS cls,
                        SubjectDescription AS subjectDesc, PublicationYear AS yearOfPublication FROM RefBook) AS bm
                    ON bm.isbn = bci.isbn)
                LEFT JOIN (SELECT CLASS_CODE AS cls, SUBJECT_DESCRIPTION AS subjectDesc FROM REF_SUBJECT) AS sc
                    ON sc.cls = bm.cls AND sc.subjectDesc = bm.subjectDesc)
                INNER JOIN (SELECT TRAN_ID AS trnId, GENDER AS gender, CAST(YEAR_NO AS INTEGER) AS SchoolYear FROM tblTrans) AS std
                    ON std.trnId = bci.trnId)
            WHERE ";
    }
}
