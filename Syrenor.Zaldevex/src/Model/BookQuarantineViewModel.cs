/*
 * Extends BookQuarantine with Isbn, title and author strings, so one object carries both the
 * quarantine record and the item details.
 */
using System.ComponentModel.DataAnnotations;
using Syrenor.Lib.Common.Extensions;

namespace Syrenor.Zaldevex.Model
{
    public class BookQuarantineViewModel : BookQuarantine
    {
        #region Properties

        public string Isbn { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }

        #endregion
    }
}
