namespace Syrenor.Zaldevex.Common
{
    /// <summary>
    /// Table and column names the database update modules write into their SQL.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The standard tables whose changes are audited, in upper case, written as the inside of a
        /// quoted SQL IN list.
        /// </summary>
        public const string STR_STANDARD_SQL_TABLENAMES = "TASK', 'COMPGROUP', 'COMPGROUP2SAMPLEGROUP";

        /// <summary>
        /// The upper-case prefix of the tables a customer adds.
        /// </summary>
        public const string STR_CUSTOM_SQLTABLE_PREFIX = "CUSTOM_";

        public const string DB_TABLE_MEASUREMENT_GROUP = "MeasurementGroup";
        public const string DB_FIELD_MEASUREMENT_GROUP_ID = "ID";
        public const string DB_FIELD_MEASUREMENT_GROUP_DESCRIPTION = "Description";
    }
}
