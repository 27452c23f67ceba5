/*
 * Turns Migrator library callbacks into text lines and publishes each one through the
 * MigrationMessageLogged event, writing nothing anywhere else. Every public member builds its text
 * and passes it through LogInfo, which formats with the invariant culture and then raises the
 * event. If no subscriber is attached, messages are dropped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Migrator.Framework;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Velnozo.DatabaseMigrator.Core
{
    public class MigrationLogger : IMigrationLogger
    {
        #region IMigrationLogger Members

        public void ApplyingDBChange(string sql)
        {
            // The SQL becomes LogInfo's format string with no arguments, so placeholders such as
            // {0} are replaced by a marker first and are not read as format items.
            CheckForFormatString(ref sql);
            Log(sql);
        }

        public void Exception(string message, Exception ex)
        {
            LogInfo("============ Error Detail ============");
            LogInfo("Error: {0}", message);
            LogExceptionDetails(ex);
            LogInfo("======================================");
        }

        public void Exception(long version, string migrationName, Exception ex)
        {
            LogInfo("============ Error Detail ============");
            LogInfo("Error in migration: {0}", version);
            LogExceptionDetails(ex);
            LogInfo("======================================");
        }

        public void Finished(List<long> originaVersiojn, long currentVersion)
        {
            LogInfo("Migrated to version {0}", currentVersion);
        }

        public void Log(string format, params object[] args)
        {
            LogInfo(format, args);
        }

        public void MigrateDown(long version, string migrationName)
        {
            LogInfo("Removing {0}: {1}", version.ToString(), migrationName);
        }

        public void MigrateUp(long version, string migrationName)
        {
            LogInfo("Applying {0}: {1}", version.ToString(), migrationName);
        }

        public void RollingBack(long originalVersion)
        {
            LogInfo("Rolling back to migration {0}", originalVersion);
        }

        /// <summary>
        /// A skipped version is reported as an upward step with a placeholder name.
        /// </summary>
        public void Skipping(long version)
        {
            MigrateUp(version, "<Migration not found>");
        }

        public void Started(List<long> currentVersions, long finalVersion)
        {
            LogInfo("Latest version applied : {0}.  Target version : {1}",
                LatestVersion(currentVersions), finalVersion);
        }

        public void Trace(string format, params object[] args)
        {
            return;
        }

        public void Warn(string format, params object[] args)
        {
            // The caller's text is formatted here and passed to LogInfo as an argument, so braces
            // in the result are not read as placeholders a second time.
            LogInfo("[Warning] {0}", string.Format(format, args));
        }

        #endregion

        /// <summary>
        /// If formatting fails, for example because of a stray brace, the FormatException is
        /// swallowed and the unformatted text is published instead.
        /// </summary>
        private void LogInfo(string format, params object[] args)
        {
            try
            {
                format = string.Format(CultureInfo.InvariantCulture, format, args);
            }
            catch (FormatException)
            {
            }

            OnMigrationMessageLogged(format);
        }

        /// <summary>
        /// The list's last entry is taken as the latest applied version: [3, 7, 12] gives "12", and
        /// an empty list gives the notice text.
        /// </summary>
        private string LatestVersion(List<long> versions)
        {
            if (versions.Count > 0)
                return versions[versions.Count - 1].ToString();
            else
                return "No migrations applied yet!";
        }

        private void LogExceptionDetails(Exception ex)
        {
            LogInfo("{0}", ex.Message);
            LogInfo("{0}", ex.StackTrace);
            Exception inner;
            // Walks the whole inner-exception chain, logging each cause and its stack trace after
            // the outer exception.
            for (inner = ex.InnerException; inner != null; inner = inner.InnerException)
            {
                LogInfo("Caused by: {0}", inner);
                LogInfo("{0}", inner.StackTrace);
            }
        }

        private void CheckForFormatString(ref string format)
        {
            // Only braces around digits match, so "x = {0} and {a}" becomes "x = <Formatted
            // String> and {a}".
            format = Regex.Replace(format, @"\{\d+\}", "<Formatted String>");
        }

        #region migration event

        public event EventHandler<LogMessageEventArgs> MigrationMessageLogged;

        /// <summary>
        /// The delegate is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected virtual void OnMigrationMessageLogged(string message)
        {
            var handler = MigrationMessageLogged;
            if (handler != null)
            {
                handler(this, new LogMessageEventArgs { LogMessage = message });
            }
        }

        #endregion
    }
}
