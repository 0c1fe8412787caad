using System.Diagnostics;

namespace WorkSpacesClient.Tests.Startup
{
    public class ClientStartTests
    {
        [Fact]
        public void FirstStartShowsTheRegistrationScreenAndTheMenuThenQuits()
        {
            var home = Directory.CreateTempSubdirectory("workspaces-home-").FullName;
            try
            {
                var start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
                {
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                };
                start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "WorkSpacesClient.macOS.dll"));
                start.Environment["HOME"] = home;
                start.Environment["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
                start.Environment["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
                start.Environment["WORKSPACES_SERVICE_URL"] = "http://127.0.0.1:9";

                using var client = Process.Start(start);
                var errors = client.StandardError.ReadToEndAsync();
                client.StandardInput.WriteLine("quit");
                client.StandardInput.Close();
                var screen = client.StandardOutput.ReadToEnd();
                Assert.True(client.WaitForExit(60000), "the client did not quit");
                errors.Wait();

                Assert.Equal(0, client.ExitCode);
                Assert.Contains("--- window: PreSessionWindow ---", screen);
                Assert.Contains("InfoText NSTextField \"Enter the registration code from your welcome email.\" enabled", screen);
                Assert.Contains("RegistrationInput CustomComboBoxView \"\" enabled", screen);
                Assert.Contains("RegisterButton NSButton \"Register\" enabled", screen);
                Assert.Contains("Quit WorkSpaces", screen);
                Assert.Contains("Starting with the registration page", errors.Result);
            }
            finally
            {
                Directory.Delete(home, true);
            }
        }
    }
}
