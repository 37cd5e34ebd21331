/*
 * Plain data record for a media entry: code, description, optional sort order, deletion flag and
 * audit fields; nothing here validates any value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Model
{
    public class BdMedia
    {
        #region Properties

        /// <summary>
        /// Being a const, its value is compiled into every assembly that reads it.
        /// </summary>
        public const string MediaCodeBook = "BOOK";

        public string MediaCode { get; set; }
        public string Description { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion
    }
}
