/*
 * Reads catalogue entries from the CatalogueView query and attaches each entry's tag codes as one
 * comma-separated string. Every list method takes the same path: run one SELECT, map each row
 * through CreateObjectFromSqlDataReader, close the reader, then fetch a batch of tag records once
 * from the injected tag repository. SetTagsFromAllTags then picks out each entry's tags in memory
 * by matching ISBN and barcode. Tags are fetched only after the reader is closed, so no reader
 * from this class is open while the tag repository runs its query. GetForBarcode is the one lookup
 * that skips the tag step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class CatalogueViewRepository : BaseRepository, ICatalogueViewRepository
    {
        /// <summary>
        /// Source of tag records; its results are filtered per entry here rather than in SQL, so
        /// any batch it returns can be handed to SetTagsFromAllTags.
        /// </summary>
        private readonly ICatalogueTagViewRepository _catalogueTagViewRepository;

        public CatalogueViewRepository(OleDbConnection connection, ICatalogueTagViewRepository catalogueTagViewRepository)
            : base(connection)
        {
            _catalogueTagViewRepository = catalogueTagViewRepository;
        }

        /// <summary>
        /// Returns entries whose status code equals catStsCode, tagged from the batch the tag
        /// repository returns for the same code; an entry with no matching record gets an empty
        /// Tags string.
        /// </summary>
        public IEnumerable<CatalogueView> GetAllOfStatus(string catStsCode)
        {
            var catalogueViews = new List<CatalogueView>();
            const string sql = @"SELECT * FROM CatalogueView WHERE [CatStsCode] = @CatStsCode;";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@CatStsCode", catStsCode);
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    catalogueViews.Add(CreateObjectFromSqlDataReader(reader));
                }
                reader.Close();
            }

            // ToList materialises the batch once, because SetTagsFromAllTags enumerates it again
            // for every entry; with 50 entries a lazy sequence would be enumerated 50 times.
            var allTags = _catalogueTagViewRepository.GetAllOfStatus(catStsCode).ToList();
            foreach (var catalogueView in catalogueViews)
            {
                SetTagsFromAllTags(catalogueView, allTags);
            }
            return catalogueViews;
        }

        /// <summary>
        /// Returns null when no row has this barcode; if several rows share it, only the first is
        /// mapped and tagged.
        /// </summary>
        public CatalogueView Get(string barcode)
        {
            CatalogueView catalogueView = null;

            const string sql = @"SELECT * FROM CatalogueView WHERE [Barcode] = @Barcode;";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@Barcode", barcode);
                var reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    catalogueView = CreateObjectFromSqlDataReader(reader);
                }
                reader.Close();
            }

            if (catalogueView != null)
            {
                // Only this entry's ISBN-and-barcode records are requested, but SetTagsFromAllTags
                // still filters and sorts them itself, so a wider batch would give the same Tags.
                var forIsbn = _catalogueTagViewRepository.GetAllTagRecordsForIsbnAndBarcode(catalogueView.Isbn, catalogueView.Barcode);
                SetTagsFromAllTags(catalogueView, forIsbn);
            }
            return catalogueView;
        }

        /// <summary>
        /// Active means the status code 'ACT' fixed in the SQL; tags come from the records for this
        /// ISBN and are split per copy by barcode.
        /// </summary>
        public IEnumerable<CatalogueView> GetAllActiveForIsbn(string isbn)
        {
            var catalogueViews = new List<CatalogueView>();
            const string sql = @"SELECT * FROM CatalogueView WHERE [Isbn] = @Isbn AND [CatStsCode] = 'ACT';";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@Isbn", isbn);
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    catalogueViews.Add(CreateObjectFromSqlDataReader(reader));
                }
                reader.Close();
            }

            var allTags = _catalogueTagViewRepository.GetAllTagsForIsbn(isbn).ToList();
            foreach (var catalogueView in catalogueViews)
            {
                SetTagsFromAllTags(catalogueView, allTags);
            }
            return catalogueViews;
        }

        public IEnumerable<CatalogueView> GetAll()
        {
            var catalogueViews = new List<CatalogueView>();
            const string sql = @"SELECT * FROM CatalogueView;";
            using (var cmd = CreateOleDbCommand(sql))
            {
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    catalogueViews.Add(CreateObjectFromSqlDataReader(reader));
                }
                reader.Close();
            }

            // Every tag record is loaded once, since these entries span all ISBNs.
            var allTags = _catalogueTagViewRepository.GetAll().ToList();
            foreach (var catalogueView in catalogueViews)
            {
                SetTagsFromAllTags(catalogueView, allTags);
            }
            return catalogueViews;
        }

        public IEnumerable<CatalogueView> GetAllActive()
        {
            var catalogueViews = new List<CatalogueView>();
            const string sql = @"SELECT * FROM CatalogueView WHERE [CatStsCode] = 'ACT';";
            using (var cmd = CreateOleDbCommand(sql))
            {
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    catalogueViews.Add(CreateObjectFromSqlDataReader(reader));
                }
                reader.Close();
            }

            // The full tag set is loaded even though only active entries were read; records for
            // other entries fail the ISBN-and-barcode match and are ignored.
            var allTags = _catalogueTagViewRepository.GetAll().ToList();
            foreach (var catalogueView in catalogueViews)
            {
                SetTagsFromAllTags(catalogueView, allTags);
            }
            return catalogueViews;
        }

        public IEnumerable<CatalogueView> GetAllForIsbn(string isbn)
        {
            var catalogueViews = new List<CatalogueView>();
            const string sql = @"SELECT * FROM CatalogueView WHERE [ISBN] = @ISBN;";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@ISBN", isbn);
                var reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    catalogueViews.Add(CreateObjectFromSqlDataReader(reader));
                }
                reader.Close();
            }
            var allTags = _catalogueTagViewRepository.GetAll().ToList();
            foreach (var catalogueView in catalogueViews)
            {
                SetTagsFromAllTags(catalogueView, allTags);
            }
            return catalogueViews;
        }

        /// <summary>
        /// Same query as Get, but the entry is returned without calling SetTagsFromAllTags, so its
        /// Tags is not filled; returns null when no row matches.
        /// </summary>
        public CatalogueView GetForBarcode(string barcode)
        {
            const string sql = @"SELECT * FROM CatalogueView WHERE [Barcode] = @Barcode;";
            using (var cmd = CreateOleDbCommand(sql))
            {
                cmd.Parameters.AddWithValue("@Barcode", barcode);
                var reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    var catalogueView = CreateObjectFromSqlDataReader(reader);
                    // The reader is not in a using block, so it is closed by hand before the early
                    // return.
                    reader.Close();
                    return catalogueView;
                }
                reader.Close();
            }

            return null;
        }

        /// <summary>
        /// Barcode, ISBN, Title, CatStsCode and ReferenceInd are hard casts, so DBNull in any of
        /// them throws InvalidCastException; DueDate checks DBNull explicitly. The 'as' casts give
        /// null for DBNull and also for a value of another type, so a YearNoMinAllowed read as
        /// Int32 rather than Int16 would silently be null.
        /// </summary>
        private CatalogueView CreateObjectFromSqlDataReader(OleDbDataReader reader)
        {
            return new CatalogueView
            {
                Barcode = ((string)reader["Barcode"]),
                Isbn = ((string)reader["ISBN"]),
                Title = ((string)reader["Title"]),
                CatStsCode = ((string)reader["CatStsCode"]),
                DueDate = ((DateTime?)(reader["DueDate"] == DBNull.Value ? null : reader["DueDate"])),
                ReferenceInd = ((bool)reader["ReferenceInd"]),

                YearNoMinAllowed = (reader["YearNoMinAllowed"] as short?),
                LibraryCode = (reader["LibraryCode"] as string),
                LocnCode = (reader["LocnCode"] as string),
                LibraryDescription = (reader["LibraryDescription"] as string),
                LocnDescription = (reader["LocnDescription"] as string),
                Author = (reader["Author"] as string),
                ClassCode = (reader["ClassCode"] as string),
                SubjectDescription = (reader["SubjectDescription"] as string),
                FormatCode = (reader["FormatCode"] as string),
                MediaCode = (reader["MediaCode"] as string),
                SchemeCode = (reader["SchemeCode"] as string),
                SchemeDescription = (reader["SchemeDescription"] as string),
                FormatDescription = (reader["FormatDescription"] as string),
                MediaDescription = (reader["MediaDescription"] as string),
                SeriesDescription = (reader["SeriesDescription"] as string),
                LevelNo = (reader["LevelNo"] as string),
                PublisherName = (reader["PublisherName"] as string),
                PublicationYear = (reader["PublicationYear"] as short?),
                Price = (reader["Price"] as decimal?),
                CreatedBy = (reader["CreatedBy"] as string),
                DateCreated = (reader["DateCreated"] as DateTime?),
                UpdatedBy = (reader["UpdatedBy"] as string),
                LastUpdated = (reader["LastUpdated"] as DateTime?),
                SourceLibrary = (reader["SourceLibrary"] as string),
                FirstNames = (reader["FirstNames"] as string),
                Surname = (reader["Surname"] as string),
                ClsCode = (reader["ClsCode"] as string),
                ClsDescription = (reader["ClsDescription"] as string),
                SubjectDescription2 = (reader["SubjectDescription2"] as string),
                ClassCode2 = (reader["ClassCode2"] as string),
                Illustrator = (reader["Illustrator"] as string),
                AccelReaderRef = (reader["AccelReaderRef"] as string)
            };
        }

        /// <summary>
        /// Keeps only records whose Isbn and Barcode both equal the entry's, using case-sensitive
        /// string equality, then joins their TagCode values sorted. Codes 'REF', 'AUD' and 'NEW'
        /// give 'AUD,NEW,REF'; no matches leave an empty string.
        /// </summary>
        private void SetTagsFromAllTags(CatalogueView catalogueView, IEnumerable<CatalogueTagView> allTags)
        {
            var isbn = catalogueView.Isbn;
            var barcode = catalogueView.Barcode;
            // Reset first so a view passed in twice does not keep tags from an earlier call.
            catalogueView.Tags = string.Empty;

            foreach (var tag in allTags.Where(ct => ct.Isbn == isbn && ct.Barcode == barcode).OrderBy(ct => ct.TagCode))
            {
                // The test is on the text built so far, so a blank first code adds no comma: codes
                // '' and 'X' give 'X'.
                if (!string.IsNullOrWhiteSpace(catalogueView.Tags))
                {
                    catalogueView.Tags += ",";
                }
                catalogueView.Tags += tag.TagCode;
            }
        }
    }
}
