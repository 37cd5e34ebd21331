/*
 * Plain data record for a standard letter: code, description, paragraph text, optional sort order,
 * deletion flag and audit fields, with no behaviour of its own.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Syrenor.Zaldevex.Model
{
    public class BdStandardLetter
    {
        #region Properties
        public string LetCode { get; set; }
        public string Description { get; set; }
        public string Paragraph { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion
    }
}
