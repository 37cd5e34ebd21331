using System;
using System.Collections.Generic;
using System.Data.OleDb;

using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;
using Syrenor.Lib.Common.Logging;

namespace Syrenor.Zaldevex.Data.OleDb
{
    /// <summary>
    /// Provides the data access functions for the <see cref="Review"/> class.
    /// </summary>
    public class ReviewRepository : BaseRepository, IReviewRepository
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance of this class, initialising the database connection
        /// variables in the process.
        /// </summary>
        /// <param name="connection">
        /// The database connection to be used for the database operations.
        /// </param>
        public ReviewRepository(OleDbConnection connection) : base(connection)
        {
        }
        #endregion

        #region Repository Methods

        /// <summary>
        /// Confirms whether or not a <see cref="Review"/> instance exists in the database with the
        /// given review ID.
        /// </summary>
        /// <param name="reviewId">
        /// The review ID to be tested.
        /// </param>
        /// <returns>
        /// Returns true if the review ID is found in the database; otherwise returns false.
        /// </returns>
        public bool Exists(long reviewId)
        {
            // A review counts as existing when Get finds its row. This runs the full select, so it
            // costs the same as a fetch.
            return Get(reviewId) != null;
        }

        /// <summary>
        /// Returns the <see cref="Review"/> instance with the given review ID.
        /// </summary>
        /// <param name="reviewId">
        /// The review ID to be used to find the wanted Review instance.
        /// </param>
        /// <returns>
        /// Returns a Review object for the given review ID.  If no review is found
        /// with this ID, a null value is returned.
        /// </returns>
        public Review Get(long reviewId)
        {
            // Stays null when no row matches the ID, so callers get null rather than an exception
            // for an unknown review.
            Review review = null;
            using (var cmd = CreateOleDbCommand("select * from Reviews where ReviewId = @ReviewId"))
            {
                cmd.Parameters.AddWithValue("@ReviewId", reviewId);

                // Only the first row is read. ReviewId is used as a unique key, so at most one row
                // is expected.
                var rdr = cmd.ExecuteReader();
                if (rdr.Read())
                {
                    review = MapReaderToReview(rdr);
                }

                rdr.Close();
            }

            return review;
        }

        /// <summary>
        /// Gets the latest review for the given isbn and person.
        /// </summary>
        /// <param name="isbn">The ISBN of the book to be checked.</param>
        /// <param name="personId">The person ID of the student to be checked.</param>
        /// <returns>Returns the review ID if a review is found, otherwise returns 0.</returns>
        public long GetLatestReviewId(string isbn, long personId)
        {
            // Rows are ordered newest first, and ExecuteScalar takes the first column of the first
            // row. That makes it the latest review for this book and person.
            using (var cmd = CreateOleDbCommand(
                "select ReviewId from Reviews where Isbn = @Isbn and PersonId = @PersonId" +
                " order by DateCreated desc"))
            {
                // OLE DB binds parameters by position, not by name. They must be added in the
                // order their placeholders appear in the SQL.
                cmd.Parameters.AddWithValue("@Isbn", isbn);
                cmd.Parameters.AddWithValue("@Isbn", personId);

                // When no review is found, ExecuteScalar returns null and the method returns 0, so
                // 0 means "none".
                var result = cmd.ExecuteScalar() as int?;
                return result ?? 0;
            }
        }

        /// <summary>
        /// Adds the given <paramref name="review"/> to the database.
        /// </summary>
        /// <param name="review">
        /// The Review instance to be added to the database.
        /// </param>
        /// <returns>
        /// Returns the newly generated review ID.
        /// </returns>
        public long Add(Review review)
        {
            long id;
            // Parameters below must be added in exactly this column order, because the OLE DB
            // provider matches them by position.
            using (var cmd = CreateOleDbCommand("Insert Into Reviews" +
                " (Isbn, PersonId, BorrowerName, ClsCode, ClsDescription, YearCode, " +
                "  Comments, DateCreated, CreatedBy, Submitted, ReviewComments, " +
                "  Approved, ApprovedBy)" +
                " values (@Isbn, @PersonId, @BorrowerName, @ClsCode, @ClsDescription, @YearCode, " +
                "  @Comments, @DateCreated, @CreatedBy, @Submitted, @ReviewComments, " +
                "  @Approved, @ApprovedBy)"))
            {
                cmd.Parameters.AddWithValue("@Isbn", review.Isbn);
                // PersonId is given an explicit BigInt type, so the provider does not have to
                // infer the type from the long value.
                cmd.Parameters.Add("@PersonId", OleDbType.BigInt).Value = review.PersonId;
                cmd.Parameters.AddWithValue("@BorrowerName", review.BorrowerName);
                cmd.Parameters.AddWithValue("@ClsCode", review.ClsCode);
                cmd.Parameters.AddWithValue("@ClsDescription", review.ClsDescription);
                cmd.Parameters.AddWithValue("@YearCode", review.YearCode);
                cmd.Parameters.AddWithValue("@Comments", review.Comments);
                // Milliseconds are stripped before saving. A later in-memory comparison against
                // the stored value, as done in HasChanges, can then match.
                cmd.Parameters.AddWithValue("@DateCreated", review.DateCreated.GetDateTimeWithoutMilliseconds());
                // CreatedBy is cut to 30 characters to fit the column. For example, a 35-character
                // name keeps its first 30 characters.
                cmd.Parameters.AddWithValue("@CreatedBy", review.CreatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("@Submitted", review.Submitted);
                // A null ReviewComments is written as DBNull, because a null parameter value would
                // not be sent as a database NULL.
                cmd.Parameters.AddWithValue("@ReviewComments",
                    review.ReviewComments ?? (object) DBNull.Value);
                cmd.Parameters.AddWithValue("@Approved", review.Approved);
                cmd.Parameters.AddWithValue("@ApprovedBy", review.ApprovedBy.Truncate(30));
                // This throws when the insert affects no rows, so the identity query below only
                // runs after a row was written.
                cmd.ExecuteNonQueryErrorIfNoRows();

                // The same command and connection are reused. @@Identity is scoped to the
                // connection and returns the key just generated by the insert above.
                cmd.CommandText = "Select @@Identity";
                id = long.Parse(cmd.ExecuteScalar().ToString());
            }

            return id;
        }

        /// <summary>
        /// Updates just the comments, LastUpdated and UpdatedBy columns of the database record.
        /// </summary>
        /// <param name="reviewId">The review ID of the comments to be updated.</param>
        /// <param name="comments">The new comments for the Review instance.</param>
        /// <param name="lastUpdated">The last edited date and time of the comments.</param>
        /// <param name="updatedBy">The person who last edited the comments.</param>
        /// <returns>Returns the review ID of the review with the updated comments.</returns>
        public long UpdateComments(long reviewId, string comments, 
            DateTime lastUpdated, string updatedBy)
        {
            // Only the comment text and its audit columns change. Approval and submission state
            // are left untouched.
            using (var cmd = CreateOleDbCommand("update Reviews set Comments = @Comments, " +
                "LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy " +
                "where reviewId = @ReviewId"))
            {
                // These are added in placeholder order. ReviewId must come last, to match the
                // WHERE clause position.
                cmd.Parameters.AddWithValue("@Comments", comments);
                cmd.Parameters.AddWithValue("@LastUpdated", lastUpdated.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", updatedBy.Truncate(30));
                cmd.Parameters.AddWithValue("@ReviewId", reviewId);
                // Throws when no row has this ID, so a missing review is reported rather than
                // silently ignored.
                cmd.ExecuteNonQueryErrorIfNoRows();
            }
            // The incoming ID is returned unchanged. It is not read back from the database.
            return reviewId;
        }

        /// <summary>
        /// Updates all of the values of the corresponding record in the database table,
        /// based on the information in the given <paramref name="review"/> instance.
        /// </summary>
        /// <param name="review">
        /// The Review object containing the updated values to be recorded in the
        /// database.
        /// </param>
        public void Update(Review review)
        {
            // Every editable column is overwritten. DateCreated and CreatedBy are not in the set
            // list, so they keep their original values.
            using (var cmd = CreateOleDbCommand("update Reviews set" +
                                                " Isbn = @Isbn, PersonId = @PersonId, BorrowerName = @BorrowerName," +
                                                " ClsCode = @ClsCode, ClsDescription = @ClsDescription," +
                                                " YearCode = @YearCode, Comments = @Comments, Approved = @Approved," +
                                                " ApprovedBy = @ApprovedBy, Submitted = @Submitted," +
                                                " ReviewComments = @ReviewComments, LastUpdated = @LastUpdated," +
                                                " UpdatedBy = @UpdatedBy" +
                                                " where ReviewId = @ReviewId"))
            {
                cmd.Parameters.AddWithValue("@Isbn", review.Isbn);
                cmd.Parameters.AddWithValue("@PersonId", review.PersonId);
                cmd.Parameters.AddWithValue("@BorrowerName", review.BorrowerName);
                cmd.Parameters.AddWithValue("@ClsCode", review.ClsCode);
                cmd.Parameters.AddWithValue("@ClsDescription", review.ClsDescription);
                cmd.Parameters.AddWithValue("@YearCode", review.YearCode);
                cmd.Parameters.AddWithValue("@Comments", review.Comments);
                cmd.Parameters.AddWithValue("@Approved", review.Approved);
                cmd.Parameters.AddWithValue("@ApprovedBy", review.ApprovedBy.Truncate(30));
                cmd.Parameters.AddWithValue("@Submitted", review.Submitted);
                // Blank or whitespace-only review comments are stored as NULL, so an empty string
                // and NULL read back the same way.
                cmd.Parameters.AddWithValue("@ReviewComments",
                    !string.IsNullOrWhiteSpace(review.ReviewComments)
                        ? review.ReviewComments
                        : (object) DBNull.Value);
                // LastUpdated must be set before calling, because .Value throws on a null
                // DateTime?.
                cmd.Parameters.AddWithValue("@LastUpdated", review.LastUpdated.Value.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", review.UpdatedBy.Truncate(30));

                // ReviewId is added last because the WHERE placeholder comes after all the SET
                // placeholders.
                cmd.Parameters.AddWithValue("@ReviewId", review.ReviewId);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Deletes the <see cref="Review"/> from the database that has the given review ID.
        /// </summary>
        /// <param name="reviewId">
        /// The review ID of the Review record to be deleted from the database.
        /// </param>
        public void Delete(long reviewId)
        {
            // The "Delete *" form is Access SQL syntax.
            using (var cmd = CreateOleDbCommand("Delete * From Reviews where ReviewId = @ReviewId"))
            {
                cmd.Parameters.AddWithValue("@ReviewId", reviewId);
                cmd.ExecuteNonQuery();    // No need for "rows affected" check, in case review was never saved
            }
        }

        /// <summary>
        /// Confirms whether or not the given <paramref name="review"/> instance
        /// has any changes to be saved back to the database.
        /// </summary>
        /// <param name="review">
        /// The Review instance to be tested.
        /// </param>
        /// <returns>
        /// Returns true if changes are found that need to be written to the
        /// database; otherwise returns false.
        /// </returns>
        public bool HasChanges(Review review)
        {
            // Compares the stored row with the given instance. Get returns null for an unsaved
            // review, so the review must already exist here.
            var savedReview = Get(review.ReviewId);
            return !savedReview.ObjectsAreEqual(review);
        }

        /// <summary>
        /// Updates only the review-state columns: comments, approval, submission, reviewer notes
        /// and audit fields. Book, person and class columns are left as stored.
        /// </summary>
        public void UpdatePart(Review review)
        {
            using (var cmd = CreateOleDbCommand("update Reviews set" +
                                                " Comments = @Comments, Approved = @Approved," +
                                                " ApprovedBy = @ApprovedBy, Submitted = @Submitted," +
                                                " ReviewComments = @ReviewComments, LastUpdated = @LastUpdated," +
                                                " UpdatedBy = @UpdatedBy" +
                                                " where ReviewId = @ReviewId"))
            {
                cmd.Parameters.AddWithValue("@Comments", review.Comments);
                cmd.Parameters.AddWithValue("@Approved", review.Approved);
                cmd.Parameters.AddWithValue("@ApprovedBy", review.ApprovedBy.Truncate(30));
                cmd.Parameters.AddWithValue("@Submitted", review.Submitted);
                cmd.Parameters.AddWithValue("@ReviewComments",
                    !string.IsNullOrWhiteSpace(review.ReviewComments)
                        ? review.ReviewComments
                        : (object)DBNull.Value);
                // LastUpdated must be set before calling, because .Value throws on a null
                // DateTime?.
                cmd.Parameters.AddWithValue("@LastUpdated", review.LastUpdated.Value.GetDateTimeWithoutMilliseconds());
                cmd.Parameters.AddWithValue("@UpdatedBy", review.UpdatedBy.Truncate(30));

                cmd.Parameters.AddWithValue("@ReviewId", review.ReviewId);

                cmd.ExecuteNonQueryErrorIfNoRows();
            }
        }     

        /// <summary>
        /// Returns reviews, optionally filtered by a creation date range and a class code. A null
        /// date or a blank class code skips that filter.
        /// </summary>
        public IEnumerable<Review> GetReviewsFor(DateTime? fromDate, DateTime? toDate,
            string clsCode)
        {
            var reviewsList = new List<Review>();

            // Our query string needs to be built dynamically, so we initialise the strings here
            var sql = "select distinct Reviews.ReviewId, Reviews.Isbn, Reviews.PersonId," +
                " Reviews.BorrowerName, Reviews.ClsCode," +
                " Reviews.ClsDescription, Reviews.YearCode, Reviews.Comments," +
                " Reviews.DateCreated, Reviews.CreatedBy, Reviews.LastUpdated," +
                " Reviews.UpdatedBy, Reviews.Submitted, Reviews.ReviewComments," +
                " Reviews.Approved, Reviews.ApprovedBy" +
                " from Reviews" +
                " inner join" +
                " (CopyInformation inner join (BibInformation" +
                " inner join (NameInformation inner join Loans" +
                " on NameInformation.PersonId = Loans.PersonId)" +
                " on BibInformation.Isbn = Loans.Isbn)" +
                " on CopyInformation.BarCode = Loans.BarCode)" +
                " on Reviews.Isbn = BibInformation.Isbn";

            // Do we need a WHERE clause for filtering?
            var whereClause = string.Empty;
            // Each filter adds "and" only when an earlier condition is present. With all three
            // filters set, the result is "A and B and C".
            if (fromDate != null)
            {
                if (!string.IsNullOrWhiteSpace(whereClause))
                    whereClause += " and ";

                // Filter for just this date range
                whereClause += "Reviews.DateCreated >= @FromDate";
            }
            // Time is pushed to 23:59:59 on the same day, so a toDate of 2 March covers reviews
            // created any time that day.
            if (toDate != null)
            {
                if (!string.IsNullOrWhiteSpace(whereClause))
                    whereClause += " and ";

                // Make sure we include everything that day
                toDate = new DateTime(toDate.Value.Year, toDate.Value.Month, toDate.Value.Day, 23, 59, 59);

                // Filter for just this date range
                whereClause += "Reviews.DateCreated <= @ToDate";
            }
            if (!string.IsNullOrWhiteSpace(clsCode))
            {
                if (!string.IsNullOrWhiteSpace(whereClause))
                    whereClause += " and ";

                // Filter for just this class code
                whereClause += "Reviews.ClsCode = @ClsCode";
            }

            // With no filters, no WHERE clause is added and every review of a loaned book is
            // returned.
            if (!string.IsNullOrWhiteSpace(whereClause))
                sql += " Where " + whereClause;
            sql += ";";

            // Parameters are added in the same order their conditions were appended, because OLE
            // DB binds by position.
            using (var cmd = CreateOleDbCommand(sql))
            {
                if (fromDate != null) cmd.Parameters.AddWithValue("@FromDate", fromDate);
                if (toDate != null) cmd.Parameters.AddWithValue("@ToDate", toDate);
                if (!string.IsNullOrWhiteSpace(clsCode)) cmd.Parameters.AddWithValue("@ClsCode", clsCode);
                var rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // The join through Loans gives one row per loan of the book; distinct keeps
                    // each review once.
                    reviewsList.Add(MapReaderToReview(rdr));
                }

                rdr.Close();
            }

            return reviewsList;
        }

        /// <summary>
        /// Takes an existing <see cref="OleDbDataReader"/> and puts any relevant values
        /// into a strongly typed <see cref="Review"/> object.
        /// </summary>
        /// <param name="rdr">
        /// The data reader with existing values to be mapped to a Review object.
        /// </param>
        /// <returns>
        /// Returns a Review object with the values from the data reader assigned to
        /// the strongly typed object.
        /// </returns>
        private Review MapReaderToReview(OleDbDataReader rdr)
        {
            // Direct casts throw if the column holds NULL. Only the nullable columns are read with
            // "as".
            var item = new Review
            {
                ReviewId = Convert.ToInt64(rdr["ReviewId"]),
                Isbn = (string)rdr["Isbn"],
                PersonId = Convert.ToInt64(rdr["PersonId"]),
                BorrowerName = (string)rdr["BorrowerName"],
                ClsCode = (string)rdr["ClsCode"],
                ClsDescription = rdr["ClsDescription"] as string,
                YearCode = (string)rdr["YearCode"],
                Comments = (string)rdr["Comments"],
                DateCreated = rdr["DateCreated"] as DateTime?,
                CreatedBy = rdr["CreatedBy"] as string, 
                LastUpdated = rdr["LastUpdated"] as DateTime?,
                UpdatedBy = rdr["UpdatedBy"] as string,
                Submitted = (bool)rdr["Submitted"],
                ReviewComments = rdr["ReviewComments"] as string,
                Approved = (bool)rdr["Approved"],
                ApprovedBy = rdr["ApprovedBy"] as string
            };

            return item;
        }

        #endregion
    }
}
