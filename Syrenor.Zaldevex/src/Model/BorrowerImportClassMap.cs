/*
 * Tells CsvHelper which header names feed each BorrowerImport property, so import files with
 * differing column titles all fill the same fields.
 */
using CsvHelper.Configuration;

namespace Syrenor.Zaldevex.Model
{
    public sealed class BorrowerImportClassMap : ClassMap<BorrowerImport>
    {
        /// <summary>
        /// ClsCode, Surname, FirstNames and Gender are not marked Optional, so under CsvHelper's
        /// default header validation a file missing any of them is rejected.
        /// </summary>
        public BorrowerImportClassMap()
        {
            // Each header matches only one of the listed names; ReadCsv upper-cases both the header
            // row and these names, so their case does not matter.
            Map(m => m.ClsCode).Name("ClsCode", "Class", "class code", "Class Code", "classCode", "Cls Code", "Class_Code", "CLS Code", "CLSCODE");
            Map(m => m.Surname).Name("Surname", "Family Name", "Last name", "Family name", "Last Name", "SURNAME", "LASTNAME", "Last_Name", "Family", "FamilyName", "FAMILY NAME");
            Map(m => m.FirstNames).Name("Firstnames", "Given Names", "First name", "First Names", "First Name", "Given name", "Given Name", "FIRSTNAMES", "FIRSTNAME", "GIVENNAMES", "GIVENNAME",
                "First_Names", "Given_Names", "GivenNames", "FirstNames", "GIVEN NAMES", "FIRST NAMES");
            // The sex or gender value itself is kept as plain text with no conversion.
            Map(m => m.Gender).Name("Sex", "Gender", "Male/Female", "MALE/FEMALE", "MALE/ FEMALE", "MALE / FEMALE", "FEMALE/MALE", "FEMALE / MALE");
            // Optional lets a file omit this column without a missing-field error, and the
            // property then falls back to null.
            Map(m => m.Barcode).Name("Barcode", "ID", "StudentID", "StudentId", "Student ID", "ADMNO", "AdmNo", "ID No", "Id No", "PupilID", "Pupil ID", "PupilId", "BorrowerId", "Borrower ID", "BORROWERID").Optional().Default(null, false);
            Map(m => m.Notes).Name("Notes", "Comments", "NOTES", "COMMENTS", "Notes/Comments", "Notes / Comments").Optional().Default(null, false);
        }
    }
}
