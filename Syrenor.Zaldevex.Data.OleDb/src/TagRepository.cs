/*
 * Handles the Tag table, which is keyed by the text column TagCode. Reads use SELECT * and a
 * shared mapper that picks columns by name, and Exists is built on Get. Add fills only the
 * creation columns, leaving LastUpdated and UpdatedBy to Update, and Delete uses only the TagCode
 * of the tag it receives.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class TagRepository : BaseRepository, ITagRepository
    {
        public TagRepository(OleDbConnection connection) 
            : base(connection)
        {
        }

        /// <summary>
        /// Returns every tag in the provider's order, or an empty list when there are none.
        /// </summary>
        public IEnumerable<Tag> GetAll()
        {
            const string selectSql = "SELECT * FROM Tag;";

            var list = new List<Tag>();

            using (MyOleDbCommand command = CreateOleDbCommand(selectSql))
            {
                OleDbDataReader dataReader = command.ExecuteReader();
                while (dataReader.Read())
                {
                    list.Add(DataReaderMapToModel(dataReader));
                }
                dataReader.Close();
            }

            return list;
        }

        /// <summary>
        /// Returns the first row with the given code, or null when there is none.
        /// </summary>
        public Tag Get(string tagCode)
        {
            const string selectSql = "SELECT * FROM Tag WHERE TagCode = @TagCode;";

            Tag tag = null;

            using (MyOleDbCommand command = CreateOleDbCommand(selectSql))
            {
                command.Parameters.AddWithValue("@TagCode", tagCode);
                OleDbDataReader dataReader = command.ExecuteReader();
                if (dataReader.Read())
                {
                    tag = DataReaderMapToModel(dataReader);
                }
                dataReader.Close();
            }

            return tag;
        }

        /// <summary>
        /// Fetches and maps the whole row only to test it for null, so it costs as much as Get.
        /// </summary>
        public bool Exists(string tagCode)
        {
            Tag tag = Get(tagCode);
            return tag != null;
        }

        /// <summary>
        /// LastUpdated and UpdatedBy are not in the column list, so a new tag has no update stamp
        /// until Update runs. Parameters follow the VALUES order because OleDb binds by position.
        /// </summary>
        public void Add(Tag tag)
        {
            const string sql = "INSERT INTO Tag (TagCode, Description, DateCreated, CreatedBy) VALUES (@TagCode, @Description, @DateCreated, @CreatedBy);";

            using (MyOleDbCommand command = CreateOleDbCommand(sql))
            {
                command.Parameters.AddWithValue("@TagCode", tag.TagCode);
                command.Parameters.AddWithValue("@Description", tag.Description);
                command.Parameters.AddWithValue("@DateCreated", tag.DateCreated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@CreatedBy", tag.CreatedBy.Truncate(30));

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Refreshes the description and the update stamp. TagCode is only matched and never
        /// changed, and no method in this class changes it.
        /// </summary>
        public void Update(Tag tag)
        {
            const string sql = "UPDATE Tag SET Description = @Description, LastUpdated = @LastUpdated, UpdatedBy = @UpdatedBy WHERE TagCode = @TagCode;";

            using (MyOleDbCommand command = CreateOleDbCommand(sql))
            {
                command.Parameters.AddWithValue("@Description", tag.Description);
                command.Parameters.AddWithValue("@LastUpdated", tag.LastUpdated.GetDateTimeWithoutMilliseconds());
                command.Parameters.AddWithValue("@UpdatedBy", tag.UpdatedBy.Truncate(30));
                // TagCode is bound last to match the WHERE placeholder.
                command.Parameters.AddWithValue("@TagCode", tag.TagCode);

                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// Only tag.TagCode is read; a code that matches no row deletes nothing and raises no
        /// error.
        /// </summary>
        public void Delete(Tag tag)
        {
            const string sql = "DELETE FROM Tag WHERE TagCode = @TagCode;";

            using (MyOleDbCommand command = CreateOleDbCommand(sql))
            {
                command.Parameters.AddWithValue("@TagCode", tag.TagCode);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// TagCode and DateCreated are cast directly and throw on NULL; the remaining columns use
        /// as-casts and become null.
        /// </summary>
        private Tag DataReaderMapToModel(OleDbDataReader dataReader)
        {
            var tag = new Tag
            {
                TagCode = (string)dataReader["TagCode"],
                Description = dataReader["Description"] as string,
                DateCreated = (System.DateTime)dataReader["DateCreated"],
                CreatedBy = dataReader["CreatedBy"] as string,
                LastUpdated = dataReader["LastUpdated"] as System.DateTime?,
                UpdatedBy = dataReader["UpdatedBy"] as string
            };
            
            return tag;
        }
    }
}
