/*
 * Plain data classes that carry stock-take records, stock summary counts, system configuration
 * entries and tags, with no behaviour beyond one computed property. StockTakeLocation and
 * StockTakeInput both hold an StlId, and StockMissingView and StockTakeInputViewModel put location
 * and catalogue fields into one flat row. StockTakeInputViewModel inherits every StockTakeInput
 * property and adds catalogue and location text. SysConfig pairs a string key with a string value,
 * and its constants list the keys callers look up.
 */
using System;
using System.ComponentModel;

namespace Syrenor.Zaldevex.Model
{
    /// <summary>
    /// One row per class code, giving its description and a count. Cnt is an int, so a row built
    /// without setting it reads 0.
    /// </summary>
    public class StockFictionView
    {
        public string ClassCode { get; set; }
        public string Description { get; set; }
        public int Cnt { get; set; }
    }

    /// <summary>
    /// Flat row that combines a location's StlId, codes, ProcessedInd and Notes with catalogue
    /// fields such as Barcode, Isbn, Author and Title, so a single object describes one item.
    /// </summary>
    public class StockMissingView
    {
        public long StlId { get; set; }

        public string LibraryCode { get; set; }

        public string LocnCode { get; set; }

        public bool ProcessedInd { get; set; }

        public string Notes { get; set; }

        public string Barcode { get; set; }

        public string Isbn { get; set; }

        public string Author { get; set; }

        public string Title { get; set; }

        public string CatStsCode { get; set; }
    }

    /// <summary>
    /// Count row for a range bounded by DeweyNoFrom and DeweyNoTo. Both bounds are strings, so
    /// ordering or range checks on them need parsing first.
    /// </summary>
    public class StockNonFictionView
    {
        public string DeweyNoFrom { get; set; }
        public string DeweyNoTo { get; set; }

        public string Description { get; set; }

        public int Cnt { get; set; }
    }

    /// <summary>
    /// One entry recorded during a stock take, tied to a location through StlId and holding the
    /// Barcode that was entered.
    /// </summary>
    public class StockTakeInput
    {
        public long StiId { get; set; }

        public long StlId { get; set; }

        public string Barcode { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// DateTime is a value type, so an unset DateCreated reads DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime DateCreated { get; set; }

        public string CreatedBy { get; set; }

        /// <summary>
        /// Nullable, unlike DateCreated, so a row can exist with no completion date; CompletedBy is
        /// a plain string with no check that it agrees with DateCompleted.
        /// </summary>
        public DateTime? DateCompleted { get; set; }

        public string CompletedBy { get; set; }
    }

    /// <summary>
    /// Extends StockTakeInput through inheritance, so an instance can be passed wherever a
    /// StockTakeInput is expected while also carrying Isbn, Author, Title, LibraryCode, LocnCode
    /// and CatStsCode for display.
    /// </summary>
    public class StockTakeInputViewModel : StockTakeInput
    {
        public string Isbn { get; set; }

        public string Author { get; set; }

        public string Title { get; set; }

        public string LibraryCode { get; set; }

        public string LocnCode { get; set; }

        public string CatStsCode { get; set; }
    }

    /// <summary>
    /// Header for one library and location pair in a stock take, with creation and completion audit
    /// fields plus InputCount.
    /// </summary>
    public class StockTakeLocation
    {
        public long StlId { get; set; }

        public string LibraryCode { get; set; }

        public string LocnCode { get; set; }

        public bool ProcessedInd { get; set; }

        public string Notes { get; set; }

        public DateTime DateCreated { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? DateCompleted { get; set; }

        public string CompletedBy { get; set; }

        /// <summary>
        /// Stored as a settable int and not computed from any input list here, so it holds whatever
        /// value the code filling the object assigns.
        /// </summary>
        public int InputCount { get; set; }

        /// <summary>
        /// Read-only label built on each get from the two codes; nothing is cached and there is no
        /// setter.
        /// </summary>
        public string LibraryLocationCodes
        {
            get
            {
                // For example, LibraryCode "MAIN" and LocnCode "A1" give "MAIN: A1". String
                // concatenation treats null as empty, so a null LibraryCode gives ": A1" and both
                // null give ": ".
                return LibraryCode + ": " + LocnCode;
            }
        }
    }

    /// <summary>
    /// Holds one configuration entry as a ConfigCode and ConfigValue string pair. The const fields
    /// are the key strings used to find entries, and they are compiled into any calling code as
    /// literals.
    /// </summary>
    public class SysConfig
    {
        /// <summary>
        /// Holds the configCode to use for retrieving the current database version
        /// </summary>
        public const string DatabaseVersion = "DB_VERSION";

        /// <summary>
        /// Each constant's value is the stored key, so changing the text breaks the match with rows
        /// saved under the old key.
        /// </summary>
        public const string DemoDatabaseConfigCode = "DEMODB";
        public const string BorrowDaysConfigCode = "BORROW_DAYS";
        public const string ReturnOnCertainDayConfigCode = "RDAY_OPTION";
        public const string ReturnOnCertainDayNumberConfigCode = "RDAY_DAYNO";
        public const string UseLostBooksFixedPriceConfigCode = "USE_LB_FP";
        public const string LostBooksFixedPriceConfigCode = "LB_FP";
        public const string YearEndOptionConfigCode = "YR_END_OPTION";
        public const string AabUseAutoBackupConfigCode = "AAB_AUTOBACKUP";
        public const string AabUseNewAutoBackupConfigCode = "AAB_NEW_VERS";
        public const string SystemAdminIssueReturnConfigCode = "SYSADM_ISS_RET";
        public const string TermBorrowEnableConfigCode = "TERM_BORROW";
        public const string SpeechEnableConfigCode = "SPEECH_ENABLE";
        public const string IssRetUsePupilBarcodesConfigCode = "IR_PUP_BAR";
        public const string AddSubjectAllowedConfigCode = "ADD_SUBJECT";
        public const string ShowLateBooksOnIssueReturnsConfigCode = "SHOW_LT_ISSRET";
        public const string OverrideReadingYearConfigCode = "RDYR_OVERRIDE";
        public const string ShowIssueReturnSideBarConfigCode = "ISSRETSIDEBAR";
        public const string AccelReaderConfigCode = "ACCELRDR";
        public const string UseMediaCode = "USE_MDCD";
        public const string UseReservations = "USE_RSRVTN";
        public const string UseReviews = "USE_RVW";
        public const string UseRecommendations = "USE_RCMND";
        public const string UseSpineLabelsConfigCode = "USE_SPNLBL";
        public const string UseTags = "USE_TGS";
        public const string UseChecklistsConfigCode = "USE_CHKLST";
        public const string UseFeePaymentsConfigCode = "USE_FEEPAY";
        public const string UseLostPaymentsConfigCode = "USE_LOSTPAY";
        public const string LostBorrowIfNotPaidConfigCode = "LOST_BINP";
        public const string UsePupilBarcodeLabelsConfigCode = "USE_PUPBARLBL";

        public const string OverrideFeePaymentsConfigCode = "FPAY_OVERRIDE";
        public const string DontIssueBarcodeUntilPaidConfigCode = "FEEPAY_UNTPD";




        public const string OptionalBooksPublisher = "OB_PBLSHR";
        public const string OptionalBooksPrice = "OB_PRC";
        public const string OptionalBooksPubYear = "OB_PBYR";
        public const string OptionalBooksReadingLevel = "OB_RDNGLVL";
        public const string OptionalBooksMinYear = "OB_MNYR";
        public const string OptionalBooksStatus = "OB_STS";
        public const string OptionalBooksSchemeConfigCode = "OB_SCHEME";
        public const string OptionalBooksIllustratorConfigCode = "OB_ILLUS";
        public const string OptionalBooksSecondSubjectConfigCode = "OB_2NDSUBJ";

        public const string LabelBackGroundConfigCode = "LABEL_BACKGR";
        public const string LabelNonFictAuthor3OptionConfigCode = "LABEL_NF_AUT3";

        public const string NonFictDeweyDpConfigCode = "NF_DEWEY_DP";


        public const string LostBooksAskForNotesConfigCode = "LOST_NOTES";
        public const string LateBooksAskForNotesConfigCode = "LATE_NOTES";
        public const string DamagedAskForNotesConfigCode = "DAMAGED_NOTES";



        public const string DefaultBooksAllowedConfigCode = "DEFAULT_BOOKS";
        public const string BarcodeLabelNameConfigCode = "BARLBL_NAME";
        public const string BarcodeLabelSizeConfigCode = "BARLBL_SIZE";
        public const string ShowReportsMaximised = "RPRTS_MAX";
        public const string ClassLabelConfigCode = "CLS_LBL";
        public const string QuarantineHoursConfigCode = "QUAR_HRS";

        public const string UnattendedIssueReturnConfigCode = "UNATT_ISS_RET";

        public const string UirLogoutSecondsConfigCode = "UIR_LOGOUT_SECS";
        public const string UirShowSearchConfigCode = "UIR_SHOW_SRCH";
        public const string UirShowRenewalsConfigCode = "UIR_SHOW_REN";
        public const string UirShowRecommendedConfigCode = "UIR_SHOW_REC";
        public const string UirShowReviewsConfigCode = "UIR_SHOW_REV";
        public const string UirShowReservationsConfigCode = "UIR_SHOW_RES";
        public const string UirShowLostConfigCode = "UIR_SHOW_LOST";
        public const string UirLoginBarcodeLength = "UIR_BARCODE_LEN";

        public const string SecondaryBooksEnabledConfigCode = "SECBOOKS_ENABLE";
        public const string SecondaryBooksNumDigitsConfigCode = "SECBOOKS_DIGITS";
        public const string SecondaryBooksDescriptionConfigCode = "SECBOOKS_DESC";
        /// <summary>
        /// Key of this entry, compared against the constants above when searching for a setting.
        /// </summary>
        public string ConfigCode { get; set; }
        /// <summary>
        /// Kept as text whatever the setting holds, so flags, day counts, prices and hours must be
        /// parsed by the caller.
        /// </summary>
        public string ConfigValue { get; set; }
    }

    /// <summary>
    /// Tag record with a code, a description and audit fields for creation and the last update.
    /// </summary>
    public class Tag
    {
        public string TagCode { get; set;}
        public string Description { get; set;}
        public string CreatedBy { get; set;}
        public DateTime DateCreated { get; set;}
        public string UpdatedBy { get; set;}
        /// <summary>
        /// Nullable so a tag that has never been updated has no LastUpdated value, while
        /// DateCreated is a non-nullable DateTime.
        /// </summary>
        public DateTime? LastUpdated { get; set;}
    }
}
