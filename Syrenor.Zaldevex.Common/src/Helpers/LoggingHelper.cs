/*
 * Sends application log events through NLog, each enriched with the same context properties. The
 * static constructor runs on first use of the class and reads SchoolLibraryConfig.Instance, so the
 * config file must already resolve or the type fails to initialize; it may also remove the
 * EmailSupport target. Each public method builds a LogBuilder at its level and adds the message
 * and exception. SharedLoggingContext then attaches program, user, customer and OS details plus
 * any ambient LoggingContext properties before the event is written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using NLog;
using NLog.Fluent;
using Syrenor.Zaldevex.Common.Config;
using Syrenor.Lib.Common;

namespace Syrenor.Zaldevex.Common.Helpers
{
    public class LoggingHelper
    {
        /// <summary>
        /// Process-wide value stamped on every event as customerName. It starts as "Default" and
        /// any caller can change it at any time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _currentCustomerName;

        static LoggingHelper()
        {
            _currentCustomerName = "Default";

            var appConfig = SchoolLibraryConfig.Instance;
            if (appConfig.DisableSupportEmails.GetValueOrDefault())
            {
                // Removing the target alone leaves loggers created earlier still bound to it, so
                // ReconfigExistingLoggers rebinds them to the trimmed configuration.
                LogManager.Configuration.RemoveTarget("EmailSupport");
                LogManager.ReconfigExistingLoggers();
            }
        }

        #region Properties

        public static string CurrentCustomerName
        {
            get
            {
                return _currentCustomerName;
            }
            set
            {
                _currentCustomerName = value;
            }
        }

        #endregion

        #region Methods

        public static void LogTrace(string msg)
        {
            var logBuilder = NLog.Fluent.Log.Trace("Zaldevex.Common.Helpers.LoggingHelper")
                .Message(MakeLogMsgWithSuffix(msg));
            SharedLoggingContext(logBuilder, LoggingContext.SharedLoggingContext);
            logBuilder.Write("Zaldevex.Common.Helpers.LoggingHelper", "Zaldevex.Common.Helpers.LoggingHelper", 29);
        }

        public static void LogInfo(string msg)
        {
            var logBuilder = NLog.Fluent.Log.Info("Zaldevex.Common.Helpers.LoggingHelper")
                .Message(MakeLogMsgWithSuffix(msg));
            SharedLoggingContext(logBuilder, LoggingContext.SharedLoggingContext);
            logBuilder.Write("Zaldevex.Common.Helpers.LoggingHelper", "Zaldevex.Common.Helpers.LoggingHelper", 38);
        }

        public static void LogWarning(string msg)
        {
            // Unlike the other methods, this one sends the message without the assembly-name
            // suffix.
            var logBuilder = NLog.Fluent.Log.Warn("Zaldevex.Common.Helpers.LoggingHelper")
                .Message(msg);
            SharedLoggingContext(logBuilder, LoggingContext.SharedLoggingContext);
            logBuilder.Write("Zaldevex.Common.Helpers.LoggingHelper", "Zaldevex.Common.Helpers.LoggingHelper", 49);
        }

        /// <summary>
        /// Either argument may be missing: a null exception or an empty message just leaves that
        /// part off the event. With both missing, a bare Warn event is still written.
        /// </summary>
        public static void LogWarning(Exception exception, string optionalMsg = "")
        {
            var logBuilder = NLog.Fluent.Log.Warn("Zaldevex.Common.Helpers.LoggingHelper");
            if (exception != null)
            {
                logBuilder = logBuilder.Exception(exception);
            }

            if (!string.IsNullOrEmpty(optionalMsg))
            {
                logBuilder = logBuilder.Message(MakeLogMsgWithSuffix(optionalMsg));
            }

            SharedLoggingContext(logBuilder, LoggingContext.SharedLoggingContext);
            logBuilder.Write("Zaldevex.Common.Helpers.LoggingHelper", "Zaldevex.Common.Helpers.LoggingHelper", 63);
        }

        public static void LogException(Exception exception, string optionalMsg = "")
        {
            var logBuilder = NLog.Fluent.Log.Error("Zaldevex.Common.Helpers.LoggingHelper");
            if (exception != null)
            {
                logBuilder = logBuilder.Exception(exception);
            }

            if (!string.IsNullOrEmpty(optionalMsg))
            {
                // Adds the "Additional Info: " prefix before the suffix, so "retry failed" becomes
                // "Additional Info: retry failed|" followed by the assembly name.
                logBuilder = logBuilder.Message(MakeLogMsgWithSuffix("Additional Info: " + optionalMsg));
            }

            SharedLoggingContext(logBuilder, LoggingContext.SharedLoggingContext);
            logBuilder.Write("Zaldevex.Common.Helpers.LoggingHelper", "Zaldevex.Common.Helpers.LoggingHelper", 77);
        }

        public static void LogFatal(Exception exception, string optionalMsg = "")
        {
            var logBuilder = NLog.Fluent.Log.Fatal("Zaldevex.Common.Helpers.LoggingHelper");
            if (exception != null)
            {
                logBuilder = logBuilder.Exception(exception);
            }

            if (!string.IsNullOrEmpty(optionalMsg))
            {
                logBuilder = logBuilder.Message(MakeLogMsgWithSuffix("Additional Info: " + optionalMsg));
            }

            SharedLoggingContext(logBuilder, LoggingContext.SharedLoggingContext);
            logBuilder.Write("Zaldevex.Common.Helpers.LoggingHelper", "Zaldevex.Common.Helpers.LoggingHelper", 91);
        }

        /// <summary>
        /// Logs the exception as an Error event through a dedicated logger.
        /// </summary>
        public static void FileException(Exception exception, string optionalMsg = "")
        {
            // Uses the named FileLogLogger instead of the fluent default, so NLog rules can route
            // these events to their own targets. The message prefix here is "Exception: ".
            var logBuilder = NLog.LogManager.GetLogger("FileLogLogger").Error();
            if (exception != null)
            {
                logBuilder = logBuilder.Exception(exception);
            }

            if (!string.IsNullOrEmpty(optionalMsg))
            {
                logBuilder = logBuilder.Message(MakeLogMsgWithSuffix("Exception: " + optionalMsg));
            }

            SharedLoggingContext(logBuilder, LoggingContext.SharedLoggingContext);
            logBuilder.Write("Zaldevex.Common.Helpers.LoggingHelper", "Zaldevex.Common.Helpers.LoggingHelper", 105);
        }

        /// <summary>
        /// Appends "|" and the name of the assembly holding this helper, which stays the same
        /// whichever assembly called the log method.
        /// </summary>
        private static string MakeLogMsgWithSuffix(string msg)
        {
            var assemblyName = Assembly.GetExecutingAssembly().GetName();
            var msgWithSuffix = msg + "|" + assemblyName.Name;
            return msgWithSuffix;
        }

        /// <summary>
        /// The five standard properties are set first, then each entry of the shared
        /// LoggingContext, so a context entry with the same name replaces the standard value. A
        /// null context adds nothing beyond the five.
        /// </summary>
        private static void SharedLoggingContext(LogBuilder logBuilder, LoggingContext ctx)
        {
            logBuilder.Property("programVersion", Lib.Common.App.ApplicationVersion);
            logBuilder.Property("programName", Lib.Common.App.strApplicationName);
            logBuilder.Property("username", UserHelper.GetUserName());
            logBuilder.Property("customerName", CurrentCustomerName);
            logBuilder.Property("computerOsName", Environment.OSVersion.VersionString);

            if(ctx != null)
            {
                foreach (KeyValuePair<string, object> prop in ctx.Properties)
                {
                    logBuilder.Property(prop.Key, prop.Value);
                }
            }
        }

        #endregion
    }
}
