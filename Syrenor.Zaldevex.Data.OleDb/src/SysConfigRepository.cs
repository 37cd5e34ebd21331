/*
 * Stores configuration values as text in the SysConfig table, keyed by chCode. Get fetches a
 * single value with ExecuteScalar and returns null when the code is absent, while GetAll reads
 * every row through DataReaderMapToModel. Insert and Update each write one code and value pair.
 */
using Syrenor.Zaldevex.Data.OleDb.Base;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Model;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Syrenor.Zaldevex.Data.OleDb
{
    public class SysConfigRepository : BaseRepository, ISysConfigRepository
    {
        public SysConfigRepository(OleDbConnection connection) 
            : base(connection)
        {
        }

        public SysConfig Get(string configCode)
        {
            const string selectSql = "SELECT chValue FROM SysConfig WHERE chCode = @chCode;";

            SysConfig sysConfig = null;
            using (var command = CreateOleDbCommand(selectSql))
            {
                command.Parameters.AddWithValue("@chCode", configCode);
                // ExecuteScalar returns null when no row matches, so a missing code gives a null
                // result rather than a SysConfig with an empty value.
                var item = command.ExecuteScalar();
                if(item != null)
                {
                    sysConfig = new SysConfig { ConfigCode = configCode };
                    sysConfig.ConfigValue = (string)(item ?? string.Empty);
                }
            }

            return sysConfig;
        }

        public void Insert(SysConfig sysconfig)
        {
            const string insertSql = "INSERT INTO SysConfig (chCode, chValue)  VALUES(@chCode, @chValue);";

            using (MyOleDbCommand command = CreateOleDbCommand(insertSql))
            {
                // OleDb binds by position, so the code is added before the value to match the
                // column list.
                command.Parameters.AddWithValue("@chCode", sysconfig.ConfigCode);
                command.Parameters.AddWithValue("@chCode", sysconfig.ConfigValue);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        public void Update(SysConfig sysconfig)
        {
            const string updateSql = "UPDATE SysConfig SET chValue = @chValue WHERE chCode = @chCode;";

            using (MyOleDbCommand command = CreateOleDbCommand(updateSql))
            {
                // Because OleDb binds by position, the value is added first and the code second,
                // following the SET and then the WHERE placeholder.
                command.Parameters.AddWithValue("@chCode", sysconfig.ConfigValue);
                command.Parameters.AddWithValue("@chCode", sysconfig.ConfigCode);
                command.ExecuteNonQueryErrorIfNoRows();
            }
        }

        /// <summary>
        /// SELECT * returns every column, but the mapper reads only chCode and chValue and casts
        /// both directly, so a NULL in either throws.
        /// </summary>
        public IEnumerable<SysConfig> GetAll()
        {
            const string selectSql = "SELECT * FROM SysConfig;";

            var list = new List<SysConfig>();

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

        private SysConfig DataReaderMapToModel(OleDbDataReader dataReader)
        {
            var config = new SysConfig
            {
                ConfigCode = (string)dataReader["chCode"],
                ConfigValue = (string)dataReader["chValue"]
            };

            return config;
        }
    }
}
