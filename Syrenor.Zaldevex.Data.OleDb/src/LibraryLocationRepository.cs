/*
 * Reads and writes rows of the t_is_location table through the OleDbConnection handed to the base
 * repository, and maps each row to a LibraryLocation. The two read methods walk a data reader
 * through ReaderToObject. Insert, Update and Delete each send one parameterized statement keyed on
 * the pair of library_code and locn_code. Every statement uses positional ? placeholders, so each
 * method adds its parameters in the order the placeholders appear in the SQL.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Lib.Common.Extensions;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class LibraryLocationRepository : BaseRepository, ILibraryLocationRepository
    {
        public LibraryLocationRepository(OleDbConnection connection) : base(connection)
        {

        }

        /// <summary>
        /// Returns every location, including those marked deleted, because no deleted_ind filter is
        /// applied. A null sort order sorts as 200, so orders 5, null and 250 come back as 5, null,
        /// 250, and ties are broken by location_description.
        /// </summary>
        public IEnumerable<LibraryLocation> GetAll()
        {
            List<LibraryLocation> list = new List<LibraryLocation>();
            using (var command = CreateOleDbCommand(@"SELECT * FROM t_is_location
ORDER BY COALESCE(sort_order, 200), location_description"))
            {
                OleDbDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(ReaderToObject(reader));
                }
                reader.Close();
            }
            return list;
        }

        /// <summary>
        /// Looks up one location by its two-part key and returns the first row read, or null when
        /// no row matches.
        /// </summary>
        public LibraryLocation Get(string libraryCode, string locnCode)
        {
            using (var command = CreateOleDbCommand(@"SELECT * FROM t_is_location
WHERE (library_code = ?) AND (locn_code = ?)
ORDER BY COALESCE(sort_order, 200), location_description"))
            {
                // OleDb binds parameters by position, not by name, so these two values must stay
                // in the same order as the placeholders in the WHERE clause.
                command.Parameters.AddWithValue("library_code", libraryCode);
                command.Parameters.AddWithValue("locn_code", locnCode);
                OleDbDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    LibraryLocation found = ReaderToObject(reader);
                    reader.Close();
                    return found;
                }
                reader.Close();
            }
            return null;
        }

        public void Insert(LibraryLocation libraryLocation)
        {
            using (var command = CreateOleDbCommand(@"INSERT INTO t_is_location (library_code, locn_code, [description], location_description, sort_order,
    deleted_ind, datecreated, created_by)
VALUES (?, ?, ?, ?, ?, ?, ?, ?)"))
            {
                command.Parameters.AddWithValue("library_code", libraryLocation.LibraryCode);
                command.Parameters.AddWithValue("locn_code", libraryLocation.LocnCode);
                // Empty or whitespace-only text is stored as NULL rather than as a blank string,
                // so a blank description reads back as null.
                command.Parameters.AddWithValue("description", string.IsNullOrWhiteSpace(libraryLocation.Description) ? (object)System.DBNull.Value : libraryLocation.Description);
                command.Parameters.AddWithValue("location_description", string.IsNullOrWhiteSpace(libraryLocation.LocationDescription) ? (object)System.DBNull.Value : libraryLocation.LocationDescription);
                // Boxing a SortOrder that has no value gives null, which the ?? replaces with
                // DBNull. A value such as 12 is passed through unchanged.
                command.Parameters.AddWithValue("sort_order", (object)libraryLocation.SortOrder ?? System.DBNull.Value);
                command.Parameters.AddWithValue("deleted_ind", libraryLocation.DeletedInd);
                command.Parameters.AddWithValue("datecreated", libraryLocation.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("created_by", libraryLocation.CreatedBy.Truncate(30));
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Only the descriptive and audit columns change. The key columns are not in the SET list,
        /// so this method cannot change a location's codes.
        /// </summary>
        public void Update(LibraryLocation libraryLocation)
        {
            using (var command = CreateOleDbCommand(@"UPDATE t_is_location SET
    [description] = ?, location_description = ?, sort_order = ?, deleted_ind = ?, 
	last_updated = ?, updated_by = ?
WHERE (library_code = ?) AND (locn_code = ?)"))
            {
                command.Parameters.AddWithValue("description", string.IsNullOrWhiteSpace(libraryLocation.Description) ? (object)System.DBNull.Value : libraryLocation.Description);
                command.Parameters.AddWithValue("location_description", string.IsNullOrWhiteSpace(libraryLocation.LocationDescription) ? (object)System.DBNull.Value : libraryLocation.LocationDescription);
                command.Parameters.AddWithValue("sort_order", (object)libraryLocation.SortOrder ?? System.DBNull.Value);
                command.Parameters.AddWithValue("deleted_ind", libraryLocation.DeletedInd);
                command.Parameters.AddWithValue("last_updated", libraryLocation.LastUpdated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("updated_by", libraryLocation.UpdatedBy.Truncate(30));
                // The key values come last because the WHERE placeholders follow the six SET
                // placeholders. Moving these lines would bind the codes into the description
                // columns.
                command.Parameters.AddWithValue("library_code", libraryLocation.LibraryCode);
                command.Parameters.AddWithValue("locn_code", libraryLocation.LocnCode);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Removes the row outright rather than setting deleted_ind. A key with no match affects
        /// zero rows, and the count returned by ExecuteNonQuery is discarded.
        /// </summary>
        public void Delete(string libraryCode, string locnCode)
        {
            using (var command = CreateOleDbCommand(@"DELETE FROM t_is_location                                                  
WHERE (library_code = ?) AND (locn_code = ?)"))
            {
                command.Parameters.AddWithValue("library_code", libraryCode);
                command.Parameters.AddWithValue("locn_code", locnCode);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Columns read with as turn a database NULL into null. library_code, locn_code and
        /// deleted_ind use direct casts, so a NULL in any of them throws InvalidCastException.
        /// </summary>
        private LibraryLocation ReaderToObject(OleDbDataReader reader)
        {
            LibraryLocation libraryLocation = new LibraryLocation();
            libraryLocation.LibraryCode = (string)reader["library_code"];
            libraryLocation.LocnCode = (string)reader["locn_code"];
            libraryLocation.Description = reader["description"] as string;
            libraryLocation.LocationDescription = reader["location_description"] as string;
            // The as short? conversion keeps the value only when the column arrives as a 16-bit
            // integer. Any other type, and NULL, leave SortOrder null.
            libraryLocation.SortOrder = reader["sort_order"] as short?;
            libraryLocation.DeletedInd = (bool)reader["deleted_ind"];
            libraryLocation.DateCreated = reader["datecreated"] as System.DateTime?;
            libraryLocation.CreatedBy = reader["created_by"] as string;
            libraryLocation.LastUpdated = reader["last_updated"] as System.DateTime?;
            libraryLocation.UpdatedBy = reader["updated_by"] as string;
            return libraryLocation;
        }
    }
}
