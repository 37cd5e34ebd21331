/*
 * Plain data record for a library entry: a string code, description, search flag, optional sort
 * order, deletion flag and created and updated audit fields, with no behaviour or validation of
 * its own.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Syrenor.Zaldevex.Model
{
    public class BdLibrary
    {
        #region Properties
        public string LibraryCode { get; set; }
        public string Description { get; set; }
        public bool SearchInd { get; set; }
        public short? SortOrder { get; set; }
        public bool DeletedInd { get; set; }
        public DateTime? DateCreated { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string UpdatedBy { get; set; }
        #endregion
    }
}
