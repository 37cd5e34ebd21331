using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Provides the data access functions for the <see cref="ReviewViewModel"/> class.
    /// </summary>
    public class ReviewViewModelRepository : BaseReadableRepository<ReviewViewModel>, 
        IReviewViewModelRepository
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of this class, initialising the database connection
        /// variables in the process.
        /// </summary>
        /// <param name="connection">
        /// The database connection to be used for the database operations.
        /// </param>
        public ReviewViewModelRepository(OleDbConnection connection) : base(connection)
        {
        }
        #endregion

        #region BaseReadableRepository Members

        /// <summary>
        /// Returns the SQL string used to execute all read operations in this class.
        /// </summary>
        public override string SelectSql
        {
            // The inner join drops any review whose Isbn has no BibInformation row.
            get
            {
                // Note: if we want to ignore case in our SQL queries we must use
                // UCASE on both sides of the clause, because UCASE does not work on indexed fields
                return "SELECT Reviews.ReviewId, Reviews.Isbn, Reviews.PersonId, Reviews.BorrowerName, Reviews.ClsCode, " +
                       "Reviews.ClsDescription, Reviews.YearCode, Reviews.Comments, Reviews.DateCreated, Reviews.CreatedBy, " +
                       "Reviews.LastUpdated, Reviews.UpdatedBy, Reviews.Submitted, Reviews.ReviewComments, Reviews.Approved, Reviews.ApprovedBy,  " +
                       "BibInformation.Title, BibInformation.Author, BibInformation.SubjDescription " +
                       "FROM Reviews " +
                       "INNER JOIN BibInformation ON Reviews.Isbn = BibInformation.Isbn ";
            }
        }

        /// <summary>
        /// Gets the string used to provide the GROUP BY section of the main query.
        /// </summary>
        public override string GroupBySql
        {
            get
            {
                // Group by and the booActive field need to be omitted, as the query is
                // not an action query on a single table, but a join query on multiple tables
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the string used to provide the ORDER BY section of the main query.
        /// </summary>
        public override string OrderBySql
        {
            get
            {
                // The leading space lets this be appended directly after a WHERE clause or after
                // SelectSql.
                return " ORDER BY Reviews.DateCreated";
            }
        }
        #endregion

        #region Public Repository Members

        /// <summary>
        /// Returns all <see cref="ReviewViewModel"/> objects from the database.
        /// </summary>
        /// <returns>
        /// Returns all of the items found on the database.
        /// </returns>
        public IEnumerable<ReviewViewModel> GetAll()
        {
            var reviewsList = new List<ReviewViewModel>();

            // SelectSql ends with a space, so appending ORDER BY needs no separator.
            var sql = SelectSql + OrderBySql;
            using (var cmd = CreateOleDbCommand(sql))
            using (var rdr = cmd.ExecuteReader())
            {
                while (rdr.Read())
                    reviewsList.Add(TransferFromReader(rdr));

                rdr.Close();
            }

            return reviewsList;
        }
        #endregion

        /// <summary>
        /// Gets the specified review for the view models.
        /// </summary>
        /// <param name="reviewId">The ID of the review to return.</param>
        /// <returns>Returns a ReviewViewModel object for the given review ID.</returns>
        public ReviewViewModel Get(long reviewId)
        {
            ReviewViewModel review = null;
            // The placeholder is positional "?". The parameter name given below is not used for
            // binding.
            var sql = SelectSql + " WHERE Reviews.reviewId = ?";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("reviewId", reviewId);
                // The result is null when no review matches or the book has no BibInformation row.
                var rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    review = TransferFromReader(rdr);
                }

                rdr.Close();
            }
            return review;
        }

        /// <summary>
        /// Gets all reviews in the database for the given person.
        /// </summary>
        /// <param name="personId">The person ID of the student to return reviews for.</param>
        /// <returns>Returns all reviews in the database for the given person.</returns>
        public IEnumerable<ReviewViewModel> GetForPerson(long personId)
        {
            var reviewsList = new List<ReviewViewModel>();

            var sql = SelectSql + " WHERE Reviews.PersonId = ?" + OrderBySql;
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("PersonId", personId);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                    reviewsList.Add(TransferFromReader(rdr));

                rdr.Close();
            }

            return reviewsList;
        }

        /// <summary>
        /// Gets all reviews in the database with the given isbn.
        /// </summary>
        /// <param name="isbn">The isbn to return reviews for.</param>
        /// <returns>Returns all reviews in the database for the given isbn.</returns>
        public IEnumerable<ReviewViewModel> GetForIsbn(string isbn)
        {
            var reviewsList = new List<ReviewViewModel>();

            // UCASE is applied only to the column, not to the parameter. Per the note in
            // SelectSql, a case-insensitive match needs UCASE on both sides.
            var sql = SelectSql + " WHERE UCASE(Reviews.Isbn) = ?" + OrderBySql;
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("Isbn", isbn);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                    reviewsList.Add(TransferFromReader(rdr));

                rdr.Close();
            }

            return reviewsList;
        }

        /// <summary>
        /// Gets all reviews in the database that have been submitted but not yet approved.
        /// </summary>
        /// <returns>
        /// Returns all reviews in the database that have been submitted but not
        /// yet approved.
        /// </returns>
        public IEnumerable<ReviewViewModel> GetAllSubmittedButNotApproved()
        {
            var reviewsList = new List<ReviewViewModel>();
                    
            // Only submitted reviews still awaiting approval are returned, oldest first.
            var sql = SelectSql + " WHERE Reviews.Submitted = true and Reviews.Approved = false" + OrderBySql;
            using (var cmd = CreateOleDbCommand(sql))
            {
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    reviewsList.Add(TransferFromReader(rdr));
                }

                rdr.Close();
            }
            return reviewsList;
        }

        /// <summary>
        /// Takes an existing <see cref="IDataReader"/> and puts any relevant values
        /// into a strongly typed <see cref="ReviewViewModel"/> object.
        /// </summary>
        /// <param name="rdr">
        /// The data reader with existing values to be mapped to a ReviewViewModel object.
        /// </param>
        /// <returns>
        /// Returns a ReviewViewModel object with the values from the data reader assigned to
        /// the strongly typed object.
        /// </returns>
        protected override ReviewViewModel TransferFromReader(IDataReader rdr)
        {
            // Column names match SelectSql. Title, Author and SubjDescription are cast directly
            // and throw if the BibInformation value is NULL.
            var item = new ReviewViewModel
            {
                // Review Fields
                ReviewId = Convert.ToInt64(rdr["ReviewId"]),
                Isbn = (string)rdr["Isbn"],
                PersonId = Convert.ToInt64(rdr["PersonId"]),
                BorrowerName = (string)rdr["BorrowerName"],
                ClsCode = (string)rdr["ClsCode"],
                ClsDescription = rdr["ClsDescription"] as string,
                YearCode = (string)rdr["YearCode"],
                Comments = (string)rdr["Comments"],
                DateCreated = rdr["DateCreated"] as System.DateTime?,
                CreatedBy = rdr["CreatedBy"] as string,
                LastUpdated = rdr["LastUpdated"] as System.DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                Submitted = (bool)rdr["Submitted"],
                ReviewComments = rdr["ReviewComments"] as string,
                Approved = (bool)rdr["Approved"],
                ApprovedBy = rdr["ApprovedBy"] as string,

                // BibInformation Fields
                Title = (string)rdr["Title"],
                Author = (string)rdr["Author"],
                SubjDescription = (string)rdr["SubjDescription"]
            };

            return item;
        }
    }
}
