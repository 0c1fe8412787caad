/*
 * Runs an external command without a shell, collects its standard output and error, and kills it
 * and its child processes if it runs past the given timeout.
 */
using System.Diagnostics;

namespace WorkSpacesClient.macOS.Updater.Util;

public class CommandResult
{
    public int ExitCode { get; init; }

    public string ProcessOutput { get; init; }
}

public static class ProcessLauncher
{
    public static async Task<CommandResult> RunCommand(string fileName, string arguments, int timeoutMs)
    {
        var startInfo = new ProcessStartInfo(fileName, arguments)
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };

        using var process = Process.Start(startInfo);
        // Both pipes are drained while the process runs, because waiting for exit first could
        // stall a child that fills a pipe buffer.
        var output = process.StandardOutput.ReadToEndAsync();
        var error = process.StandardError.ReadToEndAsync();

        using var timeout = new CancellationTokenSource(timeoutMs);
        try
        {
            await process.WaitForExitAsync(timeout.Token);
        }
        catch (OperationCanceledException)
        {
            process.Kill(true);
            throw new TimeoutException($"{fileName} did not finish within {timeoutMs} ms");
        }

        // The result is stdout followed directly by stderr, with no separator between them.
        return new CommandResult { ExitCode = process.ExitCode, ProcessOutput = await output + await error };
    }
}
