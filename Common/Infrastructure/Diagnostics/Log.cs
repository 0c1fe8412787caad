/*
 * Writes leveled lines to standard error and, once a folder is set, to one log file per process
 * run, under one lock. The file opens on the first write that passes the level; if opening fails,
 * file logging stops until SetUp supplies a different folder. Templates take numbered or named
 * placeholders. DCV protocol levels are mapped in both directions, and CleanUpLogs trims old files
 * by count and total size.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using WorkSpacesClient.Common.Protocol;

namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    public static class Log
    {
        /// <summary>
        /// Captures the text between single braces without nested braces, dropping a leading "@".
        /// </summary>
        private static readonly Regex Placeholder = new Regex(@"\{@?([^{}]+)\}");
        private static readonly object Sync = new object();

        /// <summary>
        /// Starts at INFO, so Verbose and Debug lines are dropped until SetUp lowers the level.
        /// </summary>
        private static LogLevel _level = LogLevel.INFO;
        private static string _logFolder;
        private static string _logFilePath;
        private static StreamWriter _writer;
        private static bool _fileFailed;

        public static void SetUp(LogLevel level, string logFolder = null)
        {
            lock (Sync)
            {
                _level = level;
                // A null or unchanged folder keeps the open file; a new folder closes it and
                // clears the failure flag so the next write opens a file there.
                if (logFolder != null && logFolder != _logFolder)
                {
                    _writer?.Dispose();
                    _writer = null;
                    _fileFailed = false;
                    _logFolder = logFolder;
                }
            }
        }

        /// <summary>
        /// Set when a file open is attempted; null before any write has reached OpenFile.
        /// </summary>
        public static string LogFilePath => _logFilePath;

        public static void CleanUpLogs(int maxNumberOfLogFiles, int maxSizeInBytes)
        {
            // SetUp must have set a folder first, since DirectoryInfo throws on null.
            var folder = new DirectoryInfo(_logFolder);
            if (!folder.Exists)
            {
                return;
            }

            int count = 0;
            long totalSize = 0;
            // Files are visited newest first with a running total. With limits of 3 files and 10
            // MB and sizes 4, 4, 4 MB, the first two stay and the third goes once the total
            // reaches 12 MB, as do all older ones.
            foreach (var file in folder.GetFiles("*.log").OrderByDescending(f => f.LastWriteTimeUtc))
            {
                count++;
                totalSize += file.Length;
                // The file in use is never deleted, though its size still counts toward the total.
                if (file.FullName == _logFilePath || (count <= maxNumberOfLogFiles && totalSize <= maxSizeInBytes))
                {
                    continue;
                }

                // An IO or permission failure on one file is logged and the loop moves on.
                try
                {
                    file.Delete();
                    Debug("Deleted old log file {File}", file.Name);
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Warning("Unable to delete old log file " + file.Name, ex);
                }
            }
        }

        public static void Verbose(string messageTemplate, params object[] args) => Write(LogLevel.VERBOSE, DateTime.Now, Render(messageTemplate, args));

        public static void Debug(string messageTemplate, params object[] args) => Write(LogLevel.DEBUG, DateTime.Now, Render(messageTemplate, args));

        public static void Info(string messageTemplate, params object[] args) => Write(LogLevel.INFO, DateTime.Now, Render(messageTemplate, args));

        public static void Warning(string messageTemplate, params object[] args) => Write(LogLevel.WARNING, DateTime.Now, Render(messageTemplate, args));

        /// <summary>
        /// Chosen when the second argument is an Exception; the template is not rendered, and the
        /// exception text follows on a new line.
        /// </summary>
        public static void Warning(string messageTemplate, Exception exception) => Write(LogLevel.WARNING, DateTime.Now, WithException(messageTemplate, exception));

        public static void Error(string messageTemplate, params object[] args) => Write(LogLevel.ERROR, DateTime.Now, Render(messageTemplate, args));

        public static void Error(string messageTemplate, Exception exception) => Write(LogLevel.ERROR, DateTime.Now, WithException(messageTemplate, exception));

        /// <summary>
        /// DCV times are converted to local time to match other lines; any other level maps to
        /// ERROR.
        /// </summary>
        public static void DcvLog(DateTime time, ProtocolLogLevel level, string message)
        {
            var logLevel = level switch
            {
                ProtocolLogLevel.DEBUG => LogLevel.DEBUG,
                ProtocolLogLevel.INFO => LogLevel.INFO,
                ProtocolLogLevel.WARNING => LogLevel.WARNING,
                _ => LogLevel.ERROR
            };
            Write(logLevel, time.ToLocalTime(), "[DCV] " + message);
        }

        /// <summary>
        /// VERBOSE and DEBUG both map to DEBUG, and ERROR or any other level maps to ERROR.
        /// </summary>
        public static ProtocolLogLevel GetProtocolLogLevel() => _level switch
        {
            LogLevel.VERBOSE or LogLevel.DEBUG => ProtocolLogLevel.DEBUG,
            LogLevel.INFO => ProtocolLogLevel.INFO,
            LogLevel.WARNING => ProtocolLogLevel.WARNING,
            _ => ProtocolLogLevel.ERROR
        };

        private static string WithException(string messageTemplate, Exception exception)
        {
            return exception == null ? messageTemplate : messageTemplate + Environment.NewLine + exception;
        }

        private static string Render(string messageTemplate, object[] args)
        {
            // With no arguments the template is returned unchanged, braces and all.
            if (args == null || args.Length == 0)
            {
                return messageTemplate;
            }

            int next = 0;
            return Placeholder.Replace(messageTemplate, match =>
            {
                // Numeric placeholders index args directly, and named ones take the next position
                // counted over named ones only: "Deleted {File}" with ["a.log"] gives "Deleted
                // a.log".
                int index = int.TryParse(match.Groups[1].Value, out var position) ? position : next++;
                // Placeholders past the end of args stay as written; values use invariant culture,
                // so 1.5 never prints as 1,5.
                return index < args.Length ? Convert.ToString(args[index], CultureInfo.InvariantCulture) : match.Value;
            });
        }

        private static void Write(LogLevel level, DateTime time, string message)
        {
            // Filtering happens here, after the caller has already rendered the message.
            if (level < _level)
            {
                return;
            }

            // Timestamp to the millisecond, then the level name in brackets, then the message.
            string line = $"{time:yyyy-MM-dd HH:mm:ss.fff} [{level}] {message}";
            lock (Sync)
            {
                // Standard error receives every line that passes the level, even when no file is
                // open.
                Console.Error.WriteLine(line);
                OpenFile()?.WriteLine(line);
            }
        }

        private static StreamWriter OpenFile()
        {
            // With a writer already open this returns it; after a failure or with no folder it
            // returns null, and the ?. in Write skips the file.
            if (_writer != null || _fileFailed || _logFolder == null)
            {
                return _writer;
            }

            try
            {
                Directory.CreateDirectory(_logFolder);
                // Start time to the second plus the process id keep runs that share a folder in
                // separate files.
                _logFilePath = Path.Combine(_logFolder, $"WorkSpaces_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}_{Environment.ProcessId}.log");
                // Append reuses a same-named file, and sharing lets other processes read or delete
                // it while it is open.
                var stream = new FileStream(_logFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete);
                // AutoFlush pushes each line to the file immediately instead of waiting for
                // disposal.
                _writer = new StreamWriter(stream) { AutoFlush = true };
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                // Later writes skip opening; only SetUp with a different folder clears this.
                _fileFailed = true;
                Console.Error.WriteLine($"Unable to open a log file in {_logFolder}: {ex.Message}");
            }

            return _writer;
        }
    }
}
