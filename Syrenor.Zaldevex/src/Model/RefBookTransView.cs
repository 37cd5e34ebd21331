using System;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// A title with its copy count and how often and when its copies were borrowed.
    /// </summary>
    public class RefBookTransView
    {
        #region Properties

        public string Isbn { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }
        public short BookCount { get; set; }
        public DateTime? LastBorrowed { get; set; }
        public DateTime? FirstBorrowed { get; set; }
        public short? PublicationYear { get; set; }
        public DateTime? FirstDateCreated { get; set; }
        public short TransCount { get; set; }
        public short TransRenewalCount { get; set; }
        public string LibraryCode { get; set; }
        public string LocnCode { get; set; }
        public string ClassCode { get; set; }
        public string SubjectDescription { get; set; }
        public bool IsActive { get; set; }
        #endregion
    }

    /// <summary>
    /// Book usage split by the borrowers' gender.
    /// </summary>
    public class RefBookTransViewByGender : RefBookTransView
    {
        public string Gender { get; set; }
    }

    /// <summary>
    /// Book usage split by the borrowers' school year.
    /// </summary>
    public class RefBookTransViewBySchoolYear : RefBookTransView
    {
        public int? SchoolYear { get; set; }
    }

    /// <summary>
    /// Book usage split by the borrowers' school year and gender.
    /// </summary>
    public class RefBookTransViewBySchoolYearGender : RefBookTransView
    {
        public string Gender { get; set; }
        public int? SchoolYear { get; set; }
    }
}
