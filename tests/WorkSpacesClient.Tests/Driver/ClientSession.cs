/*
 * Drives the client as a separate dotnet process, with its stdout collected as the screen and its
 * stderr as the log. Each stream goes into its own StringBuilder, appended from the process's
 * event threads under a lock, and commands go to stdin. Send records how much of both has been
 * seen, so WaitFor and WaitForLog match only output that came after the latest command. Dispose
 * kills the process if it is still running and deletes the home folder.
 */
using System.Diagnostics;
using System.Text;

namespace WorkSpacesClient.Tests.Driver
{
    // Runs the client program as a user would, with a home folder of its own, and plays its console.
    public sealed class ClientSession : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _screen = new StringBuilder();
        private readonly StringBuilder _log = new StringBuilder();
        /// <summary>
        /// Offsets into _screen and _log at the latest Send; output before them no longer counts
        /// for WaitFor and WaitForLog.
        /// </summary>
        private int _seen;
        private int _logSeen;

        /// <summary>
        /// A home folder passed in is deleted on Dispose too, just like the temporary one made when
        /// none is given.
        /// </summary>
        public ClientSession(string serviceUrl = "http://127.0.0.1:9", string home = null)
        {
            Home = home ?? Directory.CreateTempSubdirectory("workspaces-home-").FullName;
            // Uses the dotnet host named by DOTNET_HOST_PATH when that variable is set, else
            // "dotnet" as found on the PATH.
            var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "WorkSpacesClient.macOS.dll"));
            // HOME and both XDG folders point into Home, so the client's settings and data start
            // empty and stay in this session's folder.
            start.Environment["HOME"] = Home;
            start.Environment["XDG_CONFIG_HOME"] = Path.Combine(Home, ".config");
            start.Environment["XDG_DATA_HOME"] = Path.Combine(Home, ".local", "share");
            start.Environment["WORKSPACES_SERVICE_URL"] = serviceUrl;
            _process = new Process { StartInfo = start };
            _process.OutputDataReceived += (_, e) => Append(_screen, e.Data);
            _process.ErrorDataReceived += (_, e) => Append(_log, e.Data);
            _process.Start();
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        public string Home { get; }

        public string Screen => Read(_screen);

        public string Log => Read(_log);

        public void Send(string command)
        {
            lock (_screen)
            {
                _seen = _screen.Length;
            }
            lock (_log)
            {
                _logSeen = _log.Length;
            }
            // The command is written only after the marks are set, so none of its output can fall
            // before them and be missed.
            _process.StandardInput.WriteLine(command);
        }

        // Waits until the output printed since the last command holds the text.
        public string WaitFor(string text, int timeoutMs = 30000) => WaitFor(_screen, () => _seen, text, timeoutMs);

        // Waits until the log written since the last command holds the text: for steps that the screen may pass
        // by faster than it is printed.
        public string WaitForLog(string text, int timeoutMs = 30000) => WaitFor(_log, () => _logSeen, text, timeoutMs);

        private string WaitFor(StringBuilder output, Func<int> seen, string text, int timeoutMs)
        {
            var until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            // Example: if the screen held 1200 characters at Send, _seen is 1200, and only text
            // printed after that can match, even if the same text showed earlier.
            while (!Fresh(output, seen).Contains(text))
            {
                // A client that has exited can print no more, so the wait fails at once and
                // reports the full screen and log.
                if (_process.HasExited || DateTime.UtcNow > until)
                {
                    throw new TimeoutException($"'{text}' did not show.\n--- screen ---\n{Screen}\n--- log ---\n{Log}");
                }
                Thread.Sleep(50);
            }
            // The rest of what was printed with the text arrives line by line: read on until the output rests (1 s at most).
            var settled = DateTime.UtcNow.AddSeconds(1);
            var fresh = Fresh(output, seen);
            do
            {
                Thread.Sleep(100);
                var later = Fresh(output, seen);
                if (later.Length == fresh.Length)
                {
                    break;
                }
                fresh = later;
            }
            while (DateTime.UtcNow < settled);
            return fresh;
        }

        private static string Fresh(StringBuilder output, Func<int> seen)
        {
            lock (output)
            {
                return output.ToString(seen(), output.Length - seen());
            }
        }

        public int Quit()
        {
            Send("quit");
            _process.StandardInput.Close();
            Assert.True(_process.WaitForExit(60000), "the client did not quit");
            // The overload without a timeout also waits until the redirected stdout and stderr
            // have been read to their end, so Screen and Log are complete when the exit code is
            // returned.
            _process.WaitForExit();
            return _process.ExitCode;
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill(true);
            }
            _process.Dispose();
            Directory.Delete(Home, true);
        }

        /// <summary>
        /// The handlers get a null line when a stream closes; skipping it adds nothing to the
        /// buffer.
        /// </summary>
        private static void Append(StringBuilder buffer, string line)
        {
            if (line != null)
            {
                lock (buffer)
                {
                    buffer.AppendLine(line);
                }
            }
        }

        private static string Read(StringBuilder buffer)
        {
            lock (buffer)
            {
                return buffer.ToString();
            }
        }
    }
}
