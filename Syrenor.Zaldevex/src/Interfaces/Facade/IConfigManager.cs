/*
 * Declares access to application settings: the AppConfig object, the SysConfig list, many
 * single-setting getters, and a get and save pair for each setup wizard page type.
 */
using System.Collections.Generic;
using Syrenor.Zaldevex.Model;
using Syrenor.Zaldevex.Model.SetupWizard;

namespace Syrenor.Zaldevex.Interfaces.Facade
{
    public interface IConfigManager
    {
        /// <summary>
        /// GetAppConfig returns the whole AppConfig, SaveAppConfig writes one back, and
        /// AppConfigHasChanges takes one to test for changes, so a caller can check before saving.
        /// </summary>
        AppConfig GetAppConfig();

        /// <summary>
        /// Credentials are set per library code, with the username and password passed as strings.
        /// </summary>
        void UpdateAbOnlineCredentials( string libraryCode, string abOnlineUsername, string abOnlinePassword );

        /// <summary>
        /// The logout delay is returned as an int count of seconds.
        /// </summary>
        int GetUirLogoutSeconds();

        IEnumerable<SysConfig> GetAll();

        /// <summary>
        /// Saves an AppConfig together with only the SysConfig entries passed in configsToChange,
        /// not the whole list from GetAll.
        /// </summary>
        void SaveAll( AppConfig appConfig, IEnumerable<SysConfig> configsToChange );

        void SaveAppConfig( AppConfig appConfig );

        bool AppConfigHasChanges( AppConfig appConfig );

        bool GetShowReportsMaximised();

        bool IsDemoDatabase();

        bool IsSpeechEnabled();

        bool UseMediaCode();

        bool GetUnattendedIssueReturnsEnabled();

        bool GetSystemAdminIssueReturnsEnabled();

        /// <summary>
        /// The six HasUir getters starting here each return one yes or no switch: search, renewals,
        /// recommended, reviews, reservations and lost.
        /// </summary>
        bool HasUirShowSearch();

        bool HasUirShowRenewals();

        bool HasUirShowRecommended();

        bool HasUirShowReviews();

        bool HasUirShowReservations();

        bool HasUirShowLost();

        bool GetSecondaryBooksEnabled();

        string GetSecondaryBooksDescription();

        short GetUirLoginBarcodeLength();

        bool IsLateBooksAskForNotesEnabled();

        bool IsLostBooksAskForNotesEnabled();

        bool IsDamagedAskForNotesEnabled();

        /// <summary>
        /// clearCache is optional and is false when omitted.
        /// </summary>
        string GetDatabaseVersion( bool clearCache = false );

        bool IsSpineLabelBackgroundOn();

        bool IsSpineLabelNonFictionAuthor();

        /// <summary>
        /// The decimal places setting is held as a byte, so its value falls between 0 and 255.
        /// </summary>
        byte GetSpineLabelNonFictDeweyDp();

        bool IsIssuesReturnUsePupilBarcodesEnabled();

        bool IsShowLateBooksOnIssuesReturnsEnabled();

        int GetMaxBarcodeLenSecondaryBooks();

        bool IsAddSubjectAllowed();

        /// <summary>
        /// From here, each Use getter returns one feature flag as a bool.
        /// </summary>
        bool UseReservations();

        bool UseReviews();

        bool UseLibraries();

        bool UseTags();

        string GetOnlyLibraryCode();

        bool PupilBarcodesInUse();

        bool UseSpineLabels();

        bool UsePublisher();

        bool UsePrice();

        bool UsePublicationYear();

        bool UseReadingLevel();

        bool UseMinYear();

        bool UseStatus();

        bool UseScheme();

        bool UseIllustrator();

        bool UseSecondSubject();

        string GetClassLabel();

        string GetClassLabelPlural();

        string GetYearEndOption();

        /// <summary>
        /// There are two barcode maximum lengths: one for the main barcode alone and one that
        /// includes secondary books.
        /// </summary>
        int GetBarcodeMaxLen();

        int GetBarcodeMaxLenIncludingSecondary();

        bool UseFeePayments();

        bool UseLostPayments();

        bool LostBorrowIfNotPaid();

        bool IsOverrideFeePaymentsAllowed();

        bool UsePupilBarcodeLabels();

        bool IsOverrideReadingYearAllowed();

        /// <summary>
        /// This flag is paired with ReturnOnDayNumber, which supplies the day as an int.
        /// </summary>
        bool ReturnOnCertainDayOption();

        int ReturnOnDayNumber();

        int GetBorrowDays();

        int GetDefaultBooksAllowed();

        bool IsTermBorrowEnabled();

        bool DontIssueBarcodeUntilPaid();

        int GetBarcodeZerosLen();

        /// <summary>
        /// Barcode format is spread over three getters: a zeros length, an edit mask string, and a
        /// flag for allowing letters.
        /// </summary>
        string GetBarcodeEditMask();

        bool GetBarcodeAllowAlpha();

        bool IsAabAutoBackupEnabled();

        bool IsNewAutoBackupEnabled();

        bool UseLostBooksFixedPrice();

        /// <summary>
        /// The fixed price is a decimal, which keeps currency amounts exact in base ten, and it is
        /// paired with the UseLostBooksFixedPrice flag.
        /// </summary>
        decimal GetLostBooksFixedPrice();

        bool ShowIssueReturnSideBar();

        bool UseCheckLists();

        bool HasAccelReaderRef();

        string GetBarcodeLabelSize();

        string GetBarcodeLabelName();

        short GetQuarantineHours();

        /// <summary>
        /// From here, each setup wizard page type has a Get and Save pair: a caller reads a page
        /// object, edits it, and passes it back to the matching Save method.
        /// </summary>
        BarcodeSettingsPage GetBarcodeSettingsPage();

        void SaveBarcodeSettingsPage( BarcodeSettingsPage barcodeSettingsPage );

        PupilBarcodesPage GetPupilBarcodesPage();

        void SavePupilBarcodesPage( PupilBarcodesPage pupilBarcodesPage );

        BorrowingDefaultsPage GetBorrowingDefaultsPage();

        void SaveBorrowingDefaultsPage( BorrowingDefaultsPage borrowingDefaultsPage );

        ChecklistSetupPage GetChecklistSetupPage();

        void SaveChecklistSetupPage( ChecklistSetupPage checklistSetupPage );

        LateAndDamagedBooksPage GetLateAndDamagedBooksPage();

        void SaveLateAndDamagedBooksPage( LateAndDamagedBooksPage lateAndDamagedBooksPage );

        LostBooksPage GetLostBooksPage();

        void SaveLostBooksPage( LostBooksPage lostBooksPage );

        SpineLabelsPage GetSpineLabelsPage();

        void SaveSpineLabelsPage( SpineLabelsPage spineLabelsPage );

        Covid19SetupPage GetCovid19SetupPage();

        void SaveCovid19SetupPage( Covid19SetupPage covid19SetupPage );

        UnattendedIssuesReturnsPage GetUnattendedIssuesReturnsPage();

        void SaveUnattendedIssuesReturnsPage( UnattendedIssuesReturnsPage unattendedIssuesReturnsPage );

        ReservationsPage GetReservationsPage();

        void SaveReservationsPage( ReservationsPage reservationsPage );

        ReviewsPage GetReviewsPage();

        void SaveReviewsPage( ReviewsPage reviewsPage );

        AdvancedSettingsPage GetAdvancedSettingsPage();

        void SaveAdvancedSettingsPage( AdvancedSettingsPage advancedSettingsPage );

        SchoolClassTutorGroupPage GetSchoolClassTutorGroupPage();

        void SaveSchoolClassTutorGroupPage( SchoolClassTutorGroupPage schoolClassTutorGroupPage );

        PupilBorrowerSetupPage GetPupilBorrowerSetupPage();

        void SavePupilBorrowerSetupPage( PupilBorrowerSetupPage pupilBorrowerSetupPage );

        AddBooksPage GetAddBooksPage();

        void SaveAddBooksPage( AddBooksPage addBooksPage );

        ZaldevexOnlineSetupPage GetZaldevexOnlineSetupPage();

        void SaveZaldevexOnlineSetupPage( ZaldevexOnlineSetupPage zaldevexOnlineSetupPage );

        ZaldevexAutomatedBackupSetupPage GetZaldevexAutomatedBackupSetupPage();

        void SaveZaldevexAutomatedBackupSetupPage( ZaldevexAutomatedBackupSetupPage zaldevexAutomatedBackupSetupPage );
    }
}
