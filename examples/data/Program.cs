/*
 * Resolves every repository and manager through IocHelper after registering the example's
 * services. It then seeds what an empty database lacks, finds or adds the borrower and copy, and
 * runs TryIssue, DoIssue and DoReturn in that order, printing the loan after the issue and after
 * the return. Exit code 2 means wrong usage, 1 means the issue was refused and 0 means the loan
 * was issued and returned.
 */
using System;
using System.Linq;
using Syrenor.Lib.Common.Extensions;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;

namespace Zaldevex.Examples
{
    /// <summary>
    /// The data example: one loan through 003's TransactionManager on the database the settings
    /// file (Zaldevex.Config) names. The borrower, found by surname, is added when missing, and so
    /// is a copy whose barcode is all digits; any other barcode meets the issue's own refusal.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DataExample.exe barcode surname");
                return 2;
            }
            // Every row this run adds records this user name as CreatedBy. now is read once, so
            // all those rows share one timestamp.
            string barcode = args[0], surname = args[1], user = UserHelper.GetUserName();
            var now = DateTime.Now;
            // Registration must come before the first Resolve call below.
            ExampleContainer.RegisterServices();
            var transactions = IocHelper.Resolve<ITransactionManager>();
            // What a new database lacks for a loan: its loan period, a library with a shelf, and a
            // status copies can be issued in.
            if (IocHelper.Resolve<IConfigManager>().GetBorrowDays() == 0)
            {
                // A loan period of 0 from GetBorrowDays is taken as unset, and a row with the
                // value 14 is added.
                IocHelper.Resolve<ISysConfigRepository>().Insert(new SysConfig { ConfigCode = SysConfig.BorrowDaysConfigCode, ConfigValue = "14" });
            }
            // Only the library is checked. When MAIN already exists, the shelf and the active
            // status are assumed to be present and are not added.
            if (IocHelper.Resolve<IBdLibraryRepository>().Get("MAIN") == null)
            {
                IocHelper.Resolve<IBdLibraryRepository>().Insert(new BdLibrary { LibraryCode = "MAIN", Description = "School library", DateCreated = now, CreatedBy = user });
                IocHelper.Resolve<ILibraryLocationRepository>().Insert(new LibraryLocation { LibraryCode = "MAIN", LocnCode = "SHELF", Description = "Shelf", DateCreated = now, CreatedBy = user });
                IocHelper.Resolve<IBdCatalogueStatusRepository>().Insert(new BdCatalogueStatus { CatStsCode = BdCatalogueStatus.CatStatusCodeActive, Description = "On the shelf", SearchInd = true, DateCreated = now, CreatedBy = user });
            }
            var borrowers = IocHelper.Resolve<IBorrowerManager>();
            // The first borrower whose surname is exactly equal, compared case-sensitively, is
            // used. When there is none, the value Insert returns is taken as the new PersonId.
            long personId = borrowers.GetAll().FirstOrDefault(b => b.Surname == surname)?.PersonId
                ?? borrowers.Insert(new Borrower { Surname = surname, ClsCode = string.Empty, BooksAllowed = 5, DateCreated = now, CreatedBy = user });
            // Because of &&, GetCatalogue never runs for a non-numeric barcode. It takes the
            // barcode by ref, so it may change the value every later call uses.
            if (barcode.IsNumeric() && transactions.GetCatalogue(ref barcode) == null)
            {
                IocHelper.Resolve<IRefBookManager>().InsertBook(new RefBook { Isbn = "9781234567897", Title = "The Example Book", Author = "A. Writer", ClassCode = "000", SubjectDescription = "General" },
                    new Catalogue { Isbn = "9781234567897", Barcode = barcode, LibraryCode = "MAIN", LocnCode = "SHELF", CatStsCode = BdCatalogueStatus.CatStatusCodeActive, SourceLibrary = string.Empty }, null);
            }

            var tryIssue = transactions.TryIssue(barcode, personId);
            if (!tryIssue.OkToContinue)
            {
                Console.WriteLine("Not issued: " + tryIssue.Message);
                return 1;
            }
            // DueDate is read with .Value, so an accepted issue must carry a due date or this line
            // throws InvalidOperationException.
            transactions.DoIssue(barcode, personId, tryIssue.DueDate.Value);
            // Single requires exactly one open loan for the copy; no open loan, or two, throws
            // InvalidOperationException.
            Print("Issued", transactions.GetTransForBarcode(barcode).Single(t => t.DateReturned == null));
            Print("Returned", transactions.GetTransView(transactions.DoReturn(barcode, null, false, null, false)));
            return 0;
        }

        private static void Print(string what, TransView loan)
        {
            // DateReturned is printed only once it has a value, so the Issued line ends at the due
            // date and the Returned line adds the return time.
            Console.WriteLine($"{what}: loan {loan.TrnId}, copy {loan.Barcode} \"{loan.Title}\" to {loan.BorrowerName.Trim()}, borrowed {loan.DateBorrowed:yyyy-MM-dd HH:mm}, due {loan.DueDate:yyyy-MM-dd}"
                + (loan.DateReturned.HasValue ? $", returned {loan.DateReturned:yyyy-MM-dd HH:mm}" : string.Empty));
        }
    }
}
