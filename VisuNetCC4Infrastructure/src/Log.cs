/*
 * Sets up log4net in code exactly once, in the static constructor that runs before any member of
 * Log is first used. Each call then goes to a logger named after the caller's type. LogService
 * forwards to these methods for code that takes an interface.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace VisuNetCC4.Infrastructure
{
    /// <summary>
    /// Writes through log4net to a rolling file in the program's data folder. The source is an
    /// object or a Type; its type names the logger.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// This field is initialised before the static constructor body runs, so the appender
        /// already sees the full path under the roaming application data folder.
        /// </summary>
        public static readonly string LogFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VisuNetCC", "Logs", "VisuNetCC.log");

        static Log()
        {
            var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
            layout.ActivateOptions();
            // The file rolls by size: at 10 MB it is renamed and a new one started, and at most
            // five old files are kept, so about 60 MB in all.
            var appender = new RollingFileAppender
            {
                File = LogFile,
                AppendToFile = true,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaxSizeRollBackups = 5,
                MaximumFileSize = "10MB",
                Layout = layout
            };
            appender.ActivateOptions();

            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(Log).Assembly);
            hierarchy.Root.AddAppender(appender);
            // Debug is the lowest level used here, so every call from Debug up to Fatal is
            // written.
            hierarchy.Root.Level = log4net.Core.Level.Debug;
            hierarchy.Configured = true;
        }

        public static void Debug(object source, string message, Exception ex = null) => GetLogger(source).Debug(message, ex);

        public static void Info(object source, string message, Exception ex = null) => GetLogger(source).Info(message, ex);

        public static void Warn(object source, string message, Exception ex = null) => GetLogger(source).Warn(message, ex);

        public static void Error(object source, string message, Exception ex = null) => GetLogger(source).Error(message, ex);

        public static void Fatal(object source, string message, Exception ex = null) => GetLogger(source).Fatal(message, ex);

        private static ILog GetLogger(object source)
        {
            // A Type is used as given, any other object by its runtime type, and null falls back
            // to Log. For example, passing this from UserManagementViewModel logs under that
            // class's full name.
            return LogManager.GetLogger(typeof(Log).Assembly, source as Type ?? source?.GetType() ?? typeof(Log));
        }
    }
}
