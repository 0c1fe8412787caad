/*
 * End-to-end checks of registration. Each test starts the local service (or none, to test an
 * unreachable one) and a client, drives the registration screen with text commands, and asserts on
 * screen text, the client log and the saved UserSettings.json. HomeWith and Saved build a
 * temporary home whose settings file already holds registrations, so a test can start from a saved
 * state. SettingsFile gives the path under a home that the client reads and writes.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Registration
{
    public class RegistrationTests
    {
        /// <summary>
        /// Shown for any code the service doesn't know, whether it was typed or loaded from
        /// settings.
        /// </summary>
        private const string InvalidCode = "The registration code is not valid.";

        [Fact]
        public void RegisteringACodeSavesItAndHandsItsSignInMethodToAuthentication()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);

            Journeys.Register(client, "WSLOCAL+ABC123");

            // Awaited before the settings file is read, so the check runs only after registration
            // has reached authentication.
            client.WaitForLog("Authentication methods of directory d-local1: SSO");
            var settings = File.ReadAllText(SettingsFile(client.Home));
            Assert.Contains("\"RegistrationCode\": \"WSLOCAL+ABC123\"", settings);
            Assert.Contains("\"OrgName\": \"Example Corp\"", settings);
            // Quit returns the client's exit code, and 0 is expected.
            Assert.Equal(0, client.Quit());
        }

        [Fact]
        public void AUrlWithARegistrationCodeRegistersIt()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            client.WaitFor("RegisterButton NSButton");

            // A URL of the form user@code registers the code as if it had been typed.
            client.Send("open workspaces://alice@WSLOCAL+ABC123");

            client.WaitForLog(Journeys.BeginPreSessionReached);
            client.WaitForLog("Registered WSLOCAL+ABC123");
        }

        [Fact]
        public void AnUnknownCodeIsRefusedUntilTheCodeIsChanged()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            client.WaitFor("RegisterButton NSButton");

            client.Send("set RegistrationInput WSLOCAL+NOPE99");
            client.Send("click RegisterButton");
            var screen = client.WaitFor(InvalidCode);

            // Only the text after the error is checked, so a button state shown earlier can't
            // satisfy the assertion.
            Assert.Contains("RegisterButton NSButton \"Register\" disabled", screen.Substring(screen.IndexOf(InvalidCode)));
            // Passes when no settings file exists, or when the file does not contain the refused
            // code.
            Assert.False(File.Exists(SettingsFile(client.Home)) && File.ReadAllText(SettingsFile(client.Home)).Contains("NOPE99"));
            client.Send("set RegistrationInput WSLOCAL+ABC123");
            // Changing the input clears the error text and enables the button again.
            Assert.Contains("RegisterButton NSButton \"Register\" enabled", client.WaitFor("ErrorText NSTextField \"\""));
        }

        [Fact]
        public void WhenTheServiceCannotBeReachedTheUserMayRetry()
        {
            // No service URL is given, so the registration request cannot reach any service.
            using var client = new ClientSession();
            client.WaitFor("RegisterButton NSButton");

            client.Send("set RegistrationInput WSLOCAL+ABC123");
            client.Send("click RegisterButton");
            var screen = client.WaitFor("could not be reached");

            Assert.Contains("RegisterButton NSButton \"Register\" enabled", screen.Substring(screen.IndexOf("could not be reached")));
        }

        [Fact]
        public void ASavedRegistrationStartsAtPreSessionAndIsOfferedByItsAlias()
        {
            using var service = new ServiceRun();
            // Starts from a home that already saves this code under the alias Office, so the
            // client goes straight to pre-session.
            using var client = new ClientSession(service.Url, HomeWith(Saved("WSLOCAL+ABC123", "Office")));
            client.WaitForLog(Journeys.BeginPreSessionReached);

            client.Send("menu Change registration code");
            // The saved code is offered by its alias, not by the code itself.
            var screen = client.WaitFor("RegistrationInput CustomComboBoxView \"Office\"");
            Assert.Contains("RegisterButton NSButton \"Continue\" enabled", screen);

            client.Send("click RegisterButton");
            client.WaitForLog(Journeys.BeginPreSessionReached);
            client.WaitForLog("Registered WSLOCAL+ABC123");
        }

        [Fact]
        public void ASavedCodeTheServiceNoLongerKnowsEndsOnTheErrorPage()
        {
            using var service = new ServiceRun();
            // A null alias is written as JSON null. The service doesn't know this code, so startup
            // ends on the invalid-code page.
            using var client = new ClientSession(service.Url, HomeWith(Saved("WSLOCAL+GONE77", null)));

            client.WaitFor(InvalidCode);
        }

        [Fact]
        public void SavedRegistrationsCanBeRenamedRemovedAndNoLongerSaved()
        {
            using var service = new ServiceRun();
            // Two saved codes without aliases, listed by index, so the second appears as "[1]
            // WSLOCAL+WEB456".
            using var client = new ClientSession(service.Url, HomeWith(Saved("WSLOCAL+ABC123", null), Saved("WSLOCAL+WEB456", null)));
            client.WaitForLog(Journeys.BeginPreSessionReached);
            client.Send("menu Change registration code");
            client.WaitFor("[1] WSLOCAL+WEB456");

            client.Send("menu Manage Login Information");
            var dialog = client.WaitFor("KeepMeLoggedInCheckBox NSButton");
            Assert.Contains("RegistrationCodesTable NSTableView \"2 rows\"", dialog);
            Assert.Contains("RegistrationCode NSTextField \"WSLOCAL+ABC123\"", dialog);
            client.Send("set DescriptionInput Office");
            client.Send("click SaveButton");
            // Save disables itself once the description is stored.
            client.WaitFor("SaveButton NSButton \"Save\" disabled");
            Assert.Contains("\"CustomDescription\": \"Office\"", File.ReadAllText(SettingsFile(client.Home)));

            client.Send("select RegistrationCodesTable 1");
            // Selecting the second row hides the keep-logged-in option that was shown for the
            // first row.
            Assert.DoesNotContain("KeepMeLoggedInCheckBox", client.WaitFor("RegistrationCode NSTextField \"WSLOCAL+WEB456\""));
            client.Send("click RemoveRegistrationButton");
            client.WaitFor("--- window: Remove this registration code?");
            client.Send("click OK");
            client.WaitFor("RegistrationCodesTable NSTableView \"1 rows\"");
            // One row is left; it is selected and now listed by its alias.
            client.WaitFor("*[0] Office" + Environment.NewLine + "actions:");
            Assert.DoesNotContain("WEB456", File.ReadAllText(SettingsFile(client.Home)));

            // Unchecking asks for confirmation. Yes removes every saved code and stores
            // SaveRegistrations as false.
            client.Send("set SaveRegistrationCheckBox 0");
            client.WaitFor("--- window: Turning this off removes all saved registration codes.");
            client.Send("click Yes");
            client.WaitFor("RegistrationCodesTableTitle NSTextField \"Saving registration codes is turned off\"");
            var settings = File.ReadAllText(SettingsFile(client.Home));
            Assert.Contains("\"SaveRegistrations\": false", settings);
            Assert.DoesNotContain("ABC123", settings);
        }

        private static string SettingsFile(string home) => Path.Combine(home, ".config", "Amazon Web Services", "Amazon WorkSpaces", "UserSettings.json");

        private static string Saved(string code, string alias)
        {
            // A null alias becomes the JSON literal null; any other alias becomes a quoted string.
            var description = alias == null ? "null" : $"\"{alias}\"";
            // Builds one registration object with fixed region fields. For example,
            // Saved("WSLOCAL+ABC123", "Office") gives
            // {"RegistrationCode":"WSLOCAL+ABC123","CustomDescription":"Office",...}.
            return $"{{\"RegistrationCode\":\"{code}\",\"CustomDescription\":{description},\"FriendlyRegionName\":\"Local (127.0.0.1)\","
                + "\"Region\":{\"Name\":\"local\",\"EndpointRegion\":\"local-1\",\"Realm\":\"local\"},\"OrgName\":\"Example Corp\"}";
        }

        private static string HomeWith(params string[] registrations)
        {
            // Each call makes a fresh temporary home, and the settings folder is created first
            // because WriteAllText does not create directories.
            var home = Directory.CreateTempSubdirectory("workspaces-home-").FullName;
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile(home)));
            // Joins the objects with commas into the Registrations array; with no arguments the
            // array is empty.
            File.WriteAllText(SettingsFile(home), $"{{\"Registrations\":[{string.Join(",", registrations)}]}}");
            return home;
        }
    }
}
