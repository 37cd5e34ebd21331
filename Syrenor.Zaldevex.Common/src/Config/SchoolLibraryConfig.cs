/*
 * Holds the application settings kept in the Zaldevex.Config XML file and hands out one lazily
 * loaded shared copy through Instance. On first access, LoadConfig finds the file with ConfigFile,
 * deserializes it with XmlSerializer, then fills in defaults for any setting the file leaves out.
 * The nullable booleans let it tell a missing element apart from an explicit false. Changes to the
 * shared object stay in memory until SaveConfig writes the whole object back over the same file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using Common.Constants;

namespace Syrenor.Zaldevex.Common.Config
{
    public class SchoolLibraryConfig
    {
        /// <summary>
        /// Caches the result of the first LoadConfig, and every later Instance read returns this
        /// same object. Edits made through it are therefore seen everywhere, and the file is not
        /// read again.
        /// </summary>
        private static SchoolLibraryConfig _instance;

        #region Properties

        public static SchoolLibraryConfig Instance
        {
            get
            {
                // The first read pays for the file I/O and throws if ConfigFile finds no file.
                if (_instance == null)
                {
                    _instance = LoadConfig();
                }

                return _instance;
            }
        }

        /// <summary>
        /// Hides the backing field in the debugger so each setting shows up once, through its
        /// property. XmlSerializer also works through the public properties.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _databaseName;
        public string DatabaseName
        {
            get
            {
                return _databaseName;
            }
            set
            {
                _databaseName = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _workgroupName;
        public string WorkgroupName
        {
            get
            {
                return _workgroupName;
            }
            set
            {
                _workgroupName = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _defaultBackupDir;
        public string DefaultBackupDir
        {
            get
            {
                return _defaultBackupDir;
            }
            set
            {
                _defaultBackupDir = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _defaultUserId;
        public string DefaultUserId
        {
            get
            {
                return _defaultUserId;
            }
            set
            {
                _defaultUserId = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _defaultPassword;
        public string DefaultPassword
        {
            get
            {
                return _defaultPassword;
            }
            set
            {
                _defaultPassword = value;
            }
        }

        /// <summary>
        /// Null means the element was absent from the XML, and LoadConfig turns that into true.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? _zaldevexOnlineEnabled;
        public bool? ZaldevexOnlineEnabled
        {
            get
            {
                return _zaldevexOnlineEnabled;
            }
            set
            {
                _zaldevexOnlineEnabled = value;
            }
        }

        /// <summary>
        /// Null in the file becomes true, but LoadConfig then forces it to false whenever
        /// ZaldevexOnlineEnabled ends up false.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? _automaticUpdateCheckEnabled;
        public bool? AutomaticUpdateCheckEnabled
        {
            get
            {
                return _automaticUpdateCheckEnabled;
            }
            set
            {
                _automaticUpdateCheckEnabled = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? _accessCheckerEnabled;
        public bool? AccessCheckerEnabled
        {
            get
            {
                return _accessCheckerEnabled;
            }
            set
            {
                _accessCheckerEnabled = value;
            }
        }

        /// <summary>
        /// Null in the file becomes false on load.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? _manualUpdateInstallation;
        public bool? ManualUpdateInstallation 
        {
            get
            {
                return _manualUpdateInstallation;
            }
            set
            {
                _manualUpdateInstallation = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? _backupQuestionEnabled;
        public bool? BackupQuestionEnabled
        {
            get
            {
                return _backupQuestionEnabled;
            }
            set
            {
                _backupQuestionEnabled = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? _userMaintenanceEnabled;
        public bool? UserMaintenanceEnabled
        {
            get
            {
                return _userMaintenanceEnabled;
            }
            set
            {
                _userMaintenanceEnabled = value;
            }
        }

        /// <summary>
        /// When this ends up true, LoggingHelper's static constructor drops the EmailSupport log
        /// target.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? _disableSupportEmails;
        public bool? DisableSupportEmails
        {
            get
            {
                return _disableSupportEmails;
            }
            set
            {
                _disableSupportEmails = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? _backgroundCheckEnabled;
        public bool? BackgroundCheckEnabled
        {
            get
            {
                return _backgroundCheckEnabled;
            }
            set
            {
                _backgroundCheckEnabled = value;
            }
        }

        /// <summary>
        /// Compared case-insensitively against the AppConstants database-type names. A missing or
        /// empty value becomes the MS Access constant on load.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _databaseType;
        public string DatabaseType
        {
            get
            {
                return _databaseType;
            }
            set
            {
                _databaseType = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _serverName;
        public string ServerName
        {
            get
            {
                return _serverName;
            }
            set
            {
                _serverName = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the path of Zaldevex.Config beside the running program with every "bin\" segment
        /// removed, and throws if the file is not there. For example, a base directory of
        /// C:\App\bin\ resolves to Zaldevex.Config in C:\App.
        /// </summary>
        public static string ConfigFile()
        {
            var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory + @"\", "Zaldevex.Config");
            if (fileName.Contains(@"\bin\"))
            {
                fileName = fileName.Replace(@"bin\", string.Empty);
            }

            // A plain Exception carrying the path. SaveConfig and the first Instance read surface
            // it too.
            if (!File.Exists(fileName))
            {
                throw new Exception("Cannot find config file: " + fileName);
            }

            return fileName;
        }

        /// <summary>
        /// Same file name directly under the base directory, with no bin stripping and no existence
        /// check, so the returned path may not exist.
        /// </summary>
        public static string OldConfigFile()
        {
            var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Zaldevex.Config");
            return fileName;
        }

        /// <summary>
        /// Defaults are applied only to the in-memory object. The file on disk keeps its missing
        /// elements until SaveConfig is called.
        /// </summary>
        private static SchoolLibraryConfig LoadConfig()
        {
            var fileName = ConfigFile();
            var config = LoadConfig(fileName);
            var fileNeedsUpdated = false;

            // Both the online and update-check defaults must be settled before the rule below
            // compares them. Example: online=false in the file and update check absent gives
            // update check true here, then false.
            if (!config.ZaldevexOnlineEnabled.HasValue)
            {
                config.ZaldevexOnlineEnabled = true;
            }

            if (!config.AutomaticUpdateCheckEnabled.HasValue)
            {
                config.AutomaticUpdateCheckEnabled = true;
            }

            // An automatic update check is never left on while online features are off.
            if (!config.ZaldevexOnlineEnabled.GetValueOrDefault() && config.AutomaticUpdateCheckEnabled.GetValueOrDefault())
            {
                config.AutomaticUpdateCheckEnabled = false;
            }

            if (!config.ManualUpdateInstallation.HasValue)
            {
                config.ManualUpdateInstallation = false;
            }

            if (!config.AccessCheckerEnabled.HasValue)
            {
                config.AccessCheckerEnabled = true;
            }

            if (!config.BackupQuestionEnabled.HasValue)
            {
                config.BackupQuestionEnabled = true;
            }

            if (!config.UserMaintenanceEnabled.HasValue)
            {
                config.UserMaintenanceEnabled = true;
            }

            if (!config.DisableSupportEmails.HasValue)
            {
                config.DisableSupportEmails = false;
            }

            if (!config.BackgroundCheckEnabled.HasValue)
            {
                config.BackgroundCheckEnabled = true;
            }

            if (string.IsNullOrEmpty(config.DatabaseType))
            {
                config.DatabaseType = AppConstants.DATABASE_TYPE_MS_ACCESS;
            }

            if (fileNeedsUpdated)
            {
                config.Save(fileName);
            }

            return config;
        }

        /// <summary>
        /// XmlSerializer maps each element to the public property of the same name and ignores
        /// elements it does not know. It throws if the file cannot be opened or its XML does not
        /// fit this class.
        /// </summary>
        private static SchoolLibraryConfig LoadConfig(string fileName)
        {
            var serializer = new XmlSerializer(typeof(SchoolLibraryConfig));
            var sr = new StreamReader(fileName);
            var result = serializer.Deserialize(sr) as SchoolLibraryConfig;
            sr.Close();
            return result;
        }

        /// <summary>
        /// StreamWriter creates or truncates the file, so the whole file is replaced by the current
        /// values, including any defaults filled in at load.
        /// </summary>
        private void Save(string fileName)
        {
            var serializer = new XmlSerializer(typeof(SchoolLibraryConfig));
            var sw = new StreamWriter(fileName);
            serializer.Serialize(sw, this);
            sw.Close();
        }

        /// <summary>
        /// Writes to the path ConfigFile resolves, so it needs an existing file, never creates one,
        /// and throws otherwise.
        /// </summary>
        public void SaveConfig()
        {
            var fileName = ConfigFile();
            Save(fileName);
        }

        /// <summary>
        /// Null or empty counts as Access, matching the load default, and the comparison ignores
        /// case.
        /// </summary>
        public bool IsDatabaseTypeMsAccess()
        {
            var result = string.IsNullOrEmpty(DatabaseType) || DatabaseType.Equals(AppConstants.DATABASE_TYPE_MS_ACCESS, StringComparison.InvariantCultureIgnoreCase);
            return result;
        }

        /// <summary>
        /// Assumes DatabaseType is not null, which holds for the loaded Instance. Unlike the Access
        /// check, an empty value is not a match.
        /// </summary>
        public bool IsDatabaseTypeSqlServer()
        {
            var result = DatabaseType.Equals(AppConstants.DATABASE_TYPE_SQL_SERVER, StringComparison.InvariantCultureIgnoreCase);
            return result;
        }

        #endregion
    }
}
