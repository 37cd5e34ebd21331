/*
 * Holds a fixed, in-memory catalogue of application form names and hands out sorted copies of it.
 * Each form is paired with a flag for whether it may appear in a check list. The connection is
 * only passed to the base class, and neither query method touches the database. GetAll and
 * GetAllCheckListable both sort by FormName and materialise the result, so each call returns a new
 * list and callers can't change the stored one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Repository for application forms.
    /// </summary>
    public class AppFormRepository : BaseRepository, IAppFormRepository
    {
        /// <summary>
        /// Built once per repository instance and never modified afterwards, so every call sees the
        /// same 23 entries.
        /// </summary>
        private readonly List<AppForm> _appForms;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppFormRepository"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public AppFormRepository(OleDbConnection connection) : base(connection)
        {
            _appForms = new List<AppForm>
            {
                new AppForm("Zaldevex.Borrower.Loan", false),
                new AppForm("Zaldevex.Borrower.Copy", false),
                new AppForm("Zaldevex.Borrower.AddPatron", true),
                new AppForm("Zaldevex.Borrower.Patron", false),
                new AppForm("Zaldevex.Borrow.MemberBrowser", false),
                new AppForm("Zaldevex.Catalog.MarcRecordViewer", false),
                new AppForm("Zaldevex.Catalog.MemberRecords", false),
                new AppForm("Zaldevex.Catalog.SortOrder", false),
                new AppForm("Zaldevex.Catalog.FieldWorkSheet", false),
                new AppForm("Zaldevex.Catalog.EditHoldings", false),
                new AppForm("Zaldevex.Catalog.System", false),
                new AppForm("Zaldevex.Catalog.SelectSystem", false),
                new AppForm("Zaldevex.Catalog.AddSystem", true),
                new AppForm("Zaldevex.Catalog.AddPublications", true),
                new AppForm("Zaldevex.Catalog.AddItems", false),
                new AppForm("Zaldevex.Catalog.EditMarc", false),
                new AppForm("Zaldevex.Catalog.AuthorityTerm", false),
                new AppForm("Zaldevex.Catalog.Title", false),
                new AppForm("Zaldevex.Catalog.PublicationBrowser", true),
                new AppForm("Zaldevex.Catalog.AuthorityBrowser", false),
                new AppForm("Zaldevex.Accounts.Accounts", false),
                new AppForm("Zaldevex.Accounts.PaymentDialog", false),
                new AppForm("Zaldevex.Unknown.Form", false)
            };
        }

        /// <summary>
        /// Returns all app forms.
        /// </summary>
        public IEnumerable<AppForm> GetAll()
        {
            // ToList runs the sort immediately and returns a separate list. Order follows the
            // default string comparison of FormName, not the declaration order in the constructor.
            IEnumerable<AppForm> appForms = _appForms.OrderBy(x => x.FormName).ToList();
            return appForms;
        }

        /// <summary>
        /// Returns all check-listable app forms.
        /// </summary>
        public IEnumerable<AppForm> GetAllCheckListable()
        {
            // Filters on CheckListAllowed before sorting, so the result is an ordered subset of
            // what GetAll returns. If no form qualifies, the result is an empty list, not null.
            IEnumerable<AppForm> appForms = _appForms.Where(x => x.CheckListAllowed).OrderBy(x => x.FormName).ToList();
            return appForms;
        }
    }
}
