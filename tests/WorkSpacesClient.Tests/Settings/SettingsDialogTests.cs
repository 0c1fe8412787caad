/*
 * Opens each main-menu dialog in a fresh client, changes one control, saves, and checks the screen
 * text and the UserSettings.json in the session's home folder. Start waits for the Register
 * button, so every test begins on the registration page. Tests that need registration or a
 * reachable service pass a ServiceRun URL; the others use Start's default URL.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Settings
{
    // The About, health check, language, proxy, streaming, keyboard, logging and help items of the main menu.
    public class SettingsDialogTests
    {
        private static ClientSession Start(string serviceUrl = "http://127.0.0.1:9")
        {
            var client = new ClientSession(serviceUrl);
            client.WaitFor("RegisterButton NSButton");
            return client;
        }

        /// <summary>
        /// Reads the settings file under the session's home folder, where the client saves its
        /// settings.
        /// </summary>
        private static string SavedSettings(ClientSession client) =>
            File.ReadAllText(Path.Combine(client.Home, ".config", "Amazon Web Services", "Amazon WorkSpaces", "UserSettings.json"));

        [Fact]
        public void AboutShowsTheVersionAndOpensTheDownloadPage()
        {
            using var client = Start();
            client.Send("menu About WorkSpaces");
            var screen = client.WaitFor("--- window: About WorkSpaces ---");
            // The version must be three dot-separated numbers.
            Assert.Matches("VersionNumber NSTextField \"\\d+\\.\\d+\\.\\d+\"", screen);

            client.Send("click DownloadLatestClient");
            // An "[open]" line records a URL that the client asked the system to open.
            client.WaitFor("[open] https://clients.example/workspaces/");
            client.Send("click OKButton");
            client.WaitFor("--- closed: About WorkSpaces ---");
        }

        [Fact]
        public void ProxyRefusesABadPortAndAProxyThatDoesNotAnswerCutsTheServiceOff()
        {
            using var service = new ServiceRun();
            using var client = Start(service.Url);
            client.Send("menu Proxy Settings");
            client.WaitFor("--- window: Proxy Settings ---");
            // 99999 is above 65535, the highest TCP port.
            foreach (var command in new[] { "set IsSystemProxyEnabled 0", "set IsCustomProxyEnabled 1", "set Address 127.0.0.1", "set Port 99999" })
            {
                client.Send(command);
            }
            client.WaitFor("Port NSTextField \"99999\" enabled");
            // This first save must be refused, which the log check below confirms, so the dialog
            // stays open for the next value.
            client.Send("click SaveButton");
            client.Send("set Port 1");
            client.WaitFor("Port NSTextField \"1\" enabled");

            client.Send("click SaveButton");
            // The dialog closes only on the second save, with port 1.
            client.WaitFor("--- closed: Proxy Settings ---");
            Assert.Contains("Proxy settings refused", client.Log);
            // The port is saved as a string.
            Assert.Contains("\"ProxyPort\": \"1\"", SavedSettings(client));
            client.Send("menu Network Health Check");
            client.WaitFor("WorkSpaces service in local is not reachable.");
        }

        [Fact]
        public void ProxyOpensOnSettingsThatHoldNoProxySettingsAndSavesTheChoice()
        {
            var home = Directory.CreateTempSubdirectory("workspaces-home-").FullName;
            var folder = Directory.CreateDirectory(Path.Combine(home, ".config", "Amazon Web Services", "Amazon WorkSpaces")).FullName;
            // Settings whose proxy section is null; the dialog must still open, with Save disabled
            // until a choice is made.
            File.WriteAllText(Path.Combine(folder, "UserSettings.json"), "{\"ProxySettings\": null}");
            using var client = new ClientSession(home: home);
            client.WaitFor("RegisterButton NSButton");
            client.Send("menu Proxy Settings");
            client.WaitFor("SaveButton NSButton \"Save\" disabled");

            client.Send("click IsSystemProxyEnabled");
            client.Send("click SaveButton");
            client.WaitFor("--- closed: Proxy Settings ---");
            // Choosing the system proxy is saved as ProxyType 1.
            Assert.Contains("\"ProxyType\": 1", SavedSettings(client));
        }

        [Fact]
        public void GermanRedrawsTheMenuAndTheRegistrationPageAndIsSaved()
        {
            using var client = Start();
            client.Send("menu Change Language");
            // The combo box lists languages with an index; selecting index 1 picks that entry.
            client.WaitFor("[1] Deutsch");
            client.Send("select SelectLanguageComboBox 1");
            client.WaitFor("SaveButton NSButton \"Save\" enabled");
            client.Send("click SaveButton");

            // The Register button label in German shows the page was redrawn in the new language.
            var screen = client.WaitFor("RegisterButton NSButton \"Registrieren\"");
            Assert.Contains("Einstellungen: ", screen);
            Assert.Contains("\"Locale\": \"de\"", SavedSettings(client));
        }

        [Theory]
        [InlineData("Streaming Settings", "HighDpiCheckBox", "\"IsHighDpiMode\": true")]
        [InlineData("Keyboard Settings", "OptionToAltCheckBox", "\"OptionToAltEnabled\": true")]
        [InlineData("Diagnostic Logging", "SaveAutoLogUploadPreferenceCheckBox", "\"IsAutoLogUploadEnabled\": true")]
        public void ASettingSavedInItsDialogIsKeptAndShownAgain(string menu, string checkBox, string saved)
        {
            using var client = Start();
            client.Send($"menu {menu}");
            client.WaitFor($"--- window: {menu} ---");
            client.Send($"set {checkBox} 1");
            client.WaitFor($"--- window: {menu} ---");
            client.Send("click SaveButton");
            client.WaitFor($"--- closed: {menu} ---");
            Assert.Contains(saved, SavedSettings(client));

            client.Send($"menu {menu}");
            // After reopening, the checkbox must show [on], so the saved value was read back.
            Assert.Matches($"{checkBox} NSButton \"[^\"]*\\[on\\]\"", client.WaitFor($"--- window: {menu} ---"));
        }

        [Fact]
        public void FeedbackGoesToTheOrganisationsSupportAddressOnceRegistered()
        {
            using var service = new ServiceRun();
            using var client = Start(service.Url);
            client.Send("menu Send Feedback");
            // Before registration, feedback opens the client's default feedback address.
            client.WaitFor("[open] mailto:workspaces-feedback@example.com?subject=WorkSpaces%20client%20feedback");

            Journeys.Register(client, "WSLOCAL+ABC123");
            client.Send("menu Send Feedback");
            // After registration, feedback must open the organisation's support address instead.
            client.WaitFor("[open] mailto:it-help@example.test?subject=");
            client.Send("menu User Guide");
            client.WaitFor("[open] https://help.example/workspaces/userguide/");
        }
    }
}
