/*
 * Reads and saves the program's settings: the AppConfig row through one repository and the
 * code-keyed SysConfig rows through another. Each SysConfig text value is turned into a bool, int,
 * short, byte or decimal by a few private parsers, falling back to false or zero. Every write
 * first adds the repositories it touches to the shared unit of work, then runs inside
 * DoTransaction, so its changes commit or roll back together. The database version is read once
 * and kept in a field until a caller asks for a fresh read. The setup wizard pages are built here;
 * only the online and backup pages read or write stored values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrenor.Zaldevex.Common.Helpers;
using Syrenor.Zaldevex.Interfaces.Data;
using Syrenor.Zaldevex.Interfaces.Facade;
using Syrenor.Zaldevex.Model;
using Syrenor.Zaldevex.Model.SetupWizard;

namespace Syrenor.Zaldevex.Facade
{
    /// <summary>
    /// Reads the settings from the one AppConfig row and from the SysConfig rows by config code.
    /// A SysConfig value is text: on/off settings are stored as "True" or "False", numbers in the
    /// invariant culture. A missing row, or a value that does not parse, gives the setting's
    /// default, which is the type's default unless noted.
    /// </summary>
    public class ConfigManager : BaseManager, IConfigManager
    {
        /// <summary>
        /// The update modules write the database version under this code (BaseUpdateModule).
        /// </summary>
        private const string DatabaseVersionConfigCode = "DatabaseVersionNo";

        /// <summary>
        /// These settings have no code of their own in SysConfig; each is named after its getter.
        /// </summary>
        private const string UseLibrariesConfigCode = "USE_LIBRARIES";
        /// <summary>
        /// Looked up in SysConfig like the other codes; GetClassLabelPlural falls back to "Classes"
        /// when this row is missing.
        /// </summary>
        private const string ClassLabelPluralConfigCode = "CLS_LBL_PLURAL";

        /// <summary>
        /// Get returns null for a code with no row, which both GetValue and Save rely on.
        /// </summary>
        private readonly ISysConfigRepository _sysConfigRepository;
        private readonly IAppConfigRepository _appConfigRepository;
        /// <summary>
        /// Shared with other managers' repositories; BeginTransaction hands its connection and
        /// transaction only to repositories already added, so each write method adds its
        /// repositories before calling DoTransaction.
        /// </summary>
        private readonly IUnitOfWork _unitOfWork;
        /// <summary>
        /// Null means not read yet, so while the version row is missing every call reads the
        /// repository again.
        /// </summary>
        private string _databaseVersion;

        public ConfigManager(ISysConfigRepository sysConfigRepository, IAppConfigRepository appConfigRepository, IUnitOfWork unitOfWork)
        {
            _sysConfigRepository = sysConfigRepository;
            _appConfigRepository = appConfigRepository;
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Fetched anew on every call, so each getter below that reads AppConfig costs one
        /// repository read.
        /// </summary>
        public AppConfig GetAppConfig()
        {
            return _appConfigRepository.Get();
        }

        public void UpdateAbOnlineCredentials(string libraryCode, string abOnlineUsername, string abOnlinePassword)
        {
            CreateLoggingContext(nameof(libraryCode), libraryCode);

            _unitOfWork.AddRepository(_appConfigRepository);
            // Stamps the row with the current local time and the name UserHelper gives; a throw
            // inside the lambda rolls the update back and reaches the caller.
            _unitOfWork.DoTransaction(() =>
                _appConfigRepository.UpdateAbOnlineCredentials(libraryCode, abOnlineUsername, abOnlinePassword, DateTime.Now, UserHelper.GetUserName()));
        }

        /// <summary>
        /// A missing row or text that is not an invariant-culture integer gives 0, e.g. "90" gives
        /// 90 but "90s" gives 0.
        /// </summary>
        public int GetUirLogoutSeconds() => GetInt(SysConfig.UirLogoutSecondsConfigCode);

        public IEnumerable<SysConfig> GetAll()
        {
            return _sysConfigRepository.GetAll();
        }

        /// <summary>
        /// A setting with no row yet is inserted, any other is updated, all in one transaction with
        /// the AppConfig row.
        /// </summary>
        public void SaveAll(AppConfig appConfig, IEnumerable<SysConfig> configsToChange)
        {
            CreateLoggingContext(nameof(configsToChange), configsToChange);

            _unitOfWork.AddRepository(_appConfigRepository);
            _unitOfWork.AddRepository(_sysConfigRepository);
            // The AppConfig update and every SysConfig save share one transaction, so if any
            // Insert or Update throws, the AppConfig change is rolled back too.
            _unitOfWork.DoTransaction(() =>
            {
                _appConfigRepository.Update(appConfig);
                foreach (var sysConfig in configsToChange)
                {
                    // configsToChange is enumerated only here, inside the transaction, after the
                    // AppConfig row has been updated.
                    Save(sysConfig);
                }
            });
        }

        public void SaveAppConfig(AppConfig appConfig)
        {
            CreateLoggingContext(nameof(appConfig), appConfig);

            _unitOfWork.AddRepository(_appConfigRepository);
            // Same pattern as SaveAll for the AppConfig row alone.
            _unitOfWork.DoTransaction(() => _appConfigRepository.Update(appConfig));
        }

        public bool AppConfigHasChanges(AppConfig appConfig)
        {
            // Only compares through the repository; nothing is written.
            return _appConfigRepository.HasChanges(appConfig);
        }

        public bool GetShowReportsMaximised() => GetBool(SysConfig.ShowReportsMaximised);

        public bool IsDemoDatabase() => GetBool(SysConfig.DemoDatabaseConfigCode);

        public bool IsSpeechEnabled() => GetBool(SysConfig.SpeechEnableConfigCode);

        public bool UseMediaCode() => GetBool(SysConfig.UseMediaCode);

        public bool GetUnattendedIssueReturnsEnabled() => GetBool(SysConfig.UnattendedIssueReturnConfigCode);

        public bool GetSystemAdminIssueReturnsEnabled() => GetBool(SysConfig.SystemAdminIssueReturnConfigCode);

        public bool HasUirShowSearch() => GetBool(SysConfig.UirShowSearchConfigCode);

        public bool HasUirShowRenewals() => GetBool(SysConfig.UirShowRenewalsConfigCode);

        public bool HasUirShowRecommended() => GetBool(SysConfig.UirShowRecommendedConfigCode);

        public bool HasUirShowReviews() => GetBool(SysConfig.UirShowReviewsConfigCode);

        public bool HasUirShowReservations() => GetBool(SysConfig.UirShowReservationsConfigCode);

        public bool HasUirShowLost() => GetBool(SysConfig.UirShowLostConfigCode);

        public bool GetSecondaryBooksEnabled() => GetBool(SysConfig.SecondaryBooksEnabledConfigCode);

        public string GetSecondaryBooksDescription() => GetValue(SysConfig.SecondaryBooksDescriptionConfigCode);

        /// <summary>
        /// Read as an int and then narrowed to short; a missing or unparsable value gives 0.
        /// </summary>
        public short GetUirLoginBarcodeLength() => (short)GetInt(SysConfig.UirLoginBarcodeLength);

        public bool IsLateBooksAskForNotesEnabled() => GetBool(SysConfig.LateBooksAskForNotesConfigCode);

        public bool IsLostBooksAskForNotesEnabled() => GetBool(SysConfig.LostBooksAskForNotesConfigCode);

        public bool IsDamagedAskForNotesEnabled() => GetBool(SysConfig.DamagedAskForNotesConfigCode);

        public string GetDatabaseVersion(bool clearCache = false)
        {
            // clearCache forces a fresh read; otherwise the first non-null value is kept for this
            // manager's lifetime, so a version written later is seen only when clearCache is true.
            if (clearCache || _databaseVersion == null)
            {
                _databaseVersion = GetValue(DatabaseVersionConfigCode);
            }

            return _databaseVersion;
        }

        public bool IsSpineLabelBackgroundOn() => GetBool(SysConfig.LabelBackGroundConfigCode);

        public bool IsSpineLabelNonFictionAuthor() => GetBool(SysConfig.LabelNonFictAuthor3OptionConfigCode);

        /// <summary>
        /// The NonFictDeweyDp value is read as an int and narrowed to byte; 0 when unset.
        /// </summary>
        public byte GetSpineLabelNonFictDeweyDp() => (byte)GetInt(SysConfig.NonFictDeweyDpConfigCode);

        public bool IsIssuesReturnUsePupilBarcodesEnabled() => GetBool(SysConfig.IssRetUsePupilBarcodesConfigCode);

        public bool IsShowLateBooksOnIssuesReturnsEnabled() => GetBool(SysConfig.ShowLateBooksOnIssueReturnsConfigCode);

        public int GetMaxBarcodeLenSecondaryBooks() => GetInt(SysConfig.SecondaryBooksNumDigitsConfigCode);

        public bool IsAddSubjectAllowed() => GetBool(SysConfig.AddSubjectAllowedConfigCode);

        public bool UseReservations() => GetBool(SysConfig.UseReservations);

        public bool UseReviews() => GetBool(SysConfig.UseReviews);

        public bool UseLibraries() => GetBool(UseLibrariesConfigCode);

        public bool UseTags() => GetBool(SysConfig.UseTags);

        /// <summary>
        /// The library code of the AppConfig row.
        /// </summary>
        public string GetOnlyLibraryCode() => GetAppConfig().LibraryCode;

        /// <summary>
        /// Pupils' barcodes are in use when issues and returns take them (a guess: no setting of
        /// its own names this).
        /// </summary>
        public bool PupilBarcodesInUse() => IsIssuesReturnUsePupilBarcodesEnabled();

        public bool UseSpineLabels() => GetBool(SysConfig.UseSpineLabelsConfigCode);

        /// <summary>
        /// The OptionalBooks settings below each switch one optional book field; each is false
        /// until its row holds "True".
        /// </summary>
        public bool UsePublisher() => GetBool(SysConfig.OptionalBooksPublisher);

        public bool UsePrice() => GetBool(SysConfig.OptionalBooksPrice);

        public bool UsePublicationYear() => GetBool(SysConfig.OptionalBooksPubYear);

        public bool UseReadingLevel() => GetBool(SysConfig.OptionalBooksReadingLevel);

        public bool UseMinYear() => GetBool(SysConfig.OptionalBooksMinYear);

        public bool UseStatus() => GetBool(SysConfig.OptionalBooksStatus);

        public bool UseScheme() => GetBool(SysConfig.OptionalBooksSchemeConfigCode);

        public bool UseIllustrator() => GetBool(SysConfig.OptionalBooksIllustratorConfigCode);

        public bool UseSecondSubject() => GetBool(SysConfig.OptionalBooksSecondSubjectConfigCode);

        /// <summary>
        /// The school's own word for a class, "Class" until one is saved.
        /// </summary>
        public string GetClassLabel() => GetValue(SysConfig.ClassLabelConfigCode) ?? "Class";

        /// <summary>
        /// ?? tests for null alone, so the fallback applies only to a missing row or null value; a
        /// row holding an empty string returns the empty string.
        /// </summary>
        public string GetClassLabelPlural() => GetValue(ClassLabelPluralConfigCode) ?? "Classes";

        /// <summary>
        /// Null when no row exists; there is no default text.
        /// </summary>
        public string GetYearEndOption() => GetValue(SysConfig.YearEndOptionConfigCode);

        public int GetBarcodeMaxLen() => GetAppConfig().BarcodeMaxLen;

        /// <summary>
        /// The longer of the two lengths while secondary books are enabled.
        /// </summary>
        public int GetBarcodeMaxLenIncludingSecondary()
        {
            // Example: main length 8 and secondary length 10 gives 10 while secondary books are
            // enabled, and 8 when they are not, whatever the secondary value.
            return GetSecondaryBooksEnabled()
                ? Math.Max(GetBarcodeMaxLen(), GetMaxBarcodeLenSecondaryBooks())
                : GetBarcodeMaxLen();
        }

        public bool UseFeePayments() => GetBool(SysConfig.UseFeePaymentsConfigCode);

        public bool UseLostPayments() => GetBool(SysConfig.UseLostPaymentsConfigCode);

        public bool LostBorrowIfNotPaid() => GetBool(SysConfig.LostBorrowIfNotPaidConfigCode);

        public bool IsOverrideFeePaymentsAllowed() => GetBool(SysConfig.OverrideFeePaymentsConfigCode);

        public bool UsePupilBarcodeLabels() => GetBool(SysConfig.UsePupilBarcodeLabelsConfigCode);

        public bool IsOverrideReadingYearAllowed() => GetBool(SysConfig.OverrideReadingYearConfigCode);

        public bool ReturnOnCertainDayOption() => GetBool(SysConfig.ReturnOnCertainDayConfigCode);

        public int ReturnOnDayNumber() => GetInt(SysConfig.ReturnOnCertainDayNumberConfigCode);

        public int GetBorrowDays() => GetInt(SysConfig.BorrowDaysConfigCode);

        public int GetDefaultBooksAllowed() => GetInt(SysConfig.DefaultBooksAllowedConfigCode);

        public bool IsTermBorrowEnabled() => GetBool(SysConfig.TermBorrowEnableConfigCode);

        public bool DontIssueBarcodeUntilPaid() => GetBool(SysConfig.DontIssueBarcodeUntilPaidConfigCode);

        public int GetBarcodeZerosLen() => GetAppConfig().BarcodeZerosLen;

        public string GetBarcodeEditMask() => GetAppConfig().BarcodeEditMask;

        public bool GetBarcodeAllowAlpha() => GetAppConfig().BarcodeAllowAlpha;

        public bool IsAabAutoBackupEnabled() => GetBool(SysConfig.AabUseAutoBackupConfigCode);

        public bool IsNewAutoBackupEnabled() => GetBool(SysConfig.AabUseNewAutoBackupConfigCode);

        public bool UseLostBooksFixedPrice() => GetBool(SysConfig.UseLostBooksFixedPriceConfigCode);

        public decimal GetLostBooksFixedPrice()
        {
            // NumberStyles.Number allows surrounding spaces, a sign, thousands separators and a
            // decimal point, so "1,250.50" gives 1250.50; text with a currency symbol fails and
            // leaves price at 0.
            decimal.TryParse(GetValue(SysConfig.LostBooksFixedPriceConfigCode), NumberStyles.Number, CultureInfo.InvariantCulture, out var price);
            return price;
        }

        public bool ShowIssueReturnSideBar() => GetBool(SysConfig.ShowIssueReturnSideBarConfigCode);

        public bool UseCheckLists() => GetBool(SysConfig.UseChecklistsConfigCode);

        public bool HasAccelReaderRef() => GetBool(SysConfig.AccelReaderConfigCode);

        public string GetBarcodeLabelSize() => GetValue(SysConfig.BarcodeLabelSizeConfigCode);

        public string GetBarcodeLabelName() => GetValue(SysConfig.BarcodeLabelNameConfigCode);

        /// <summary>
        /// Narrowed from int to short like the barcode length above; 0 when unset.
        /// </summary>
        public short GetQuarantineHours() => (short)GetInt(SysConfig.QuarantineHoursConfigCode);

        #region Setup pages

        // The pages below hold no values of their own, so there is nothing on them to save.

        public BarcodeSettingsPage GetBarcodeSettingsPage() => new BarcodeSettingsPage();

        public void SaveBarcodeSettingsPage(BarcodeSettingsPage barcodeSettingsPage) { }

        public PupilBarcodesPage GetPupilBarcodesPage() => new PupilBarcodesPage();

        public void SavePupilBarcodesPage(PupilBarcodesPage pupilBarcodesPage) { }

        public BorrowingDefaultsPage GetBorrowingDefaultsPage() => new BorrowingDefaultsPage();

        public void SaveBorrowingDefaultsPage(BorrowingDefaultsPage borrowingDefaultsPage) { }

        public ChecklistSetupPage GetChecklistSetupPage() => new ChecklistSetupPage();

        public void SaveChecklistSetupPage(ChecklistSetupPage checklistSetupPage) { }

        public LateAndDamagedBooksPage GetLateAndDamagedBooksPage() => new LateAndDamagedBooksPage();

        public void SaveLateAndDamagedBooksPage(LateAndDamagedBooksPage lateAndDamagedBooksPage) { }

        public LostBooksPage GetLostBooksPage() => new LostBooksPage();

        public void SaveLostBooksPage(LostBooksPage lostBooksPage) { }

        public SpineLabelsPage GetSpineLabelsPage() => new SpineLabelsPage();

        public void SaveSpineLabelsPage(SpineLabelsPage spineLabelsPage) { }

        public Covid19SetupPage GetCovid19SetupPage() => new Covid19SetupPage();

        public void SaveCovid19SetupPage(Covid19SetupPage covid19SetupPage) { }

        public UnattendedIssuesReturnsPage GetUnattendedIssuesReturnsPage() => new UnattendedIssuesReturnsPage();

        public void SaveUnattendedIssuesReturnsPage(UnattendedIssuesReturnsPage unattendedIssuesReturnsPage) { }

        public ReservationsPage GetReservationsPage() => new ReservationsPage();

        public void SaveReservationsPage(ReservationsPage reservationsPage) { }

        public ReviewsPage GetReviewsPage() => new ReviewsPage();

        public void SaveReviewsPage(ReviewsPage reviewsPage) { }

        public AdvancedSettingsPage GetAdvancedSettingsPage() => new AdvancedSettingsPage();

        public void SaveAdvancedSettingsPage(AdvancedSettingsPage advancedSettingsPage) { }

        public SchoolClassTutorGroupPage GetSchoolClassTutorGroupPage() => new SchoolClassTutorGroupPage();

        public void SaveSchoolClassTutorGroupPage(SchoolClassTutorGroupPage schoolClassTutorGroupPage) { }

        public PupilBorrowerSetupPage GetPupilBorrowerSetupPage() => new PupilBorrowerSetupPage();

        public void SavePupilBorrowerSetupPage(PupilBorrowerSetupPage pupilBorrowerSetupPage) { }

        public AddBooksPage GetAddBooksPage() => new AddBooksPage();

        public void SaveAddBooksPage(AddBooksPage addBooksPage) { }

        /// <summary>
        /// The online account's credentials are those of the AppConfig row.
        /// </summary>
        public ZaldevexOnlineSetupPage GetZaldevexOnlineSetupPage()
        {
            var appConfig = GetAppConfig();
            return new ZaldevexOnlineSetupPage(appConfig.AbOnlineUserId, appConfig.AbOnlinePassword);
        }

        public void SaveZaldevexOnlineSetupPage(ZaldevexOnlineSetupPage zaldevexOnlineSetupPage)
        {
            // The library code comes from a fresh AppConfig read, so the credentials land on that
            // row in their own transaction.
            UpdateAbOnlineCredentials(GetOnlyLibraryCode(), zaldevexOnlineSetupPage.Username, zaldevexOnlineSetupPage.Password);
        }

        /// <summary>
        /// Backing up on exit is the automated backup setting (a guess from the names).
        /// </summary>
        public ZaldevexAutomatedBackupSetupPage GetZaldevexAutomatedBackupSetupPage()
        {
            return new ZaldevexAutomatedBackupSetupPage(IsAabAutoBackupEnabled());
        }

        public void SaveZaldevexAutomatedBackupSetupPage(ZaldevexAutomatedBackupSetupPage zaldevexAutomatedBackupSetupPage)
        {
            // bool.ToString gives "True" or "False", the same text GetBool parses back.
            var sysConfig = new SysConfig
            {
                ConfigCode = SysConfig.AabUseAutoBackupConfigCode,
                ConfigValue = zaldevexAutomatedBackupSetupPage.BackupOnExit.ToString()
            };
            _unitOfWork.AddRepository(_sysConfigRepository);
            // Save's insert-or-update check runs inside the transaction as well.
            _unitOfWork.DoTransaction(() => Save(sysConfig));
        }

        #endregion

        private string GetValue(string configCode)
        {
            // Null both for a missing row and for a row whose value is null; callers cannot tell
            // the two apart.
            return _sysConfigRepository.Get(configCode)?.ConfigValue;
        }

        private bool GetBool(string configCode)
        {
            // bool.TryParse ignores letter case and surrounding spaces, so " true " gives true,
            // while "1", "yes" or null leave value false.
            bool.TryParse(GetValue(configCode), out var value);
            return value;
        }

        private int GetInt(string configCode)
        {
            // NumberStyles.Integer allows surrounding spaces and a leading sign only: " -3 " gives
            // -3, while "12.0", "1,000" and numbers beyond the int range give 0.
            int.TryParse(GetValue(configCode), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value);
            return value;
        }

        private void Save(SysConfig sysConfig)
        {
            // One extra read per setting: a code is inserted the first time it is saved and
            // updated afterwards.
            if (_sysConfigRepository.Get(sysConfig.ConfigCode) == null)
            {
                _sysConfigRepository.Insert(sysConfig);
            }
            else
            {
                _sysConfigRepository.Update(sysConfig);
            }
        }
    }
}
