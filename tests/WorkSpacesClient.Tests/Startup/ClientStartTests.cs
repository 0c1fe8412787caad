/*
 * Starts a client with no service URL or home folder and checks its first screen: the pre-session
 * window with the Quit menu item, an empty registration input, the hint text and an enabled
 * Register button. Quitting must then return exit code 0.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Startup
{
    public class ClientStartTests
    {
        [Fact]
        public void FirstStartShowsTheRegistrationScreenAndTheMenuThenQuits()
        {
            using var client = new ClientSession();

            var screen = client.WaitFor("--- window: PreSessionWindow ---");
            Assert.Contains("Quit WorkSpaces", screen);
            // Waiting for the input row, not just the window heading, makes sure the page's
            // controls are drawn before the screen is checked.
            screen = client.WaitFor("RegistrationInput CustomComboBoxView \"\" enabled");
            Assert.Contains("InfoText NSTextField \"Enter the registration code from your welcome email.\" enabled", screen);
            Assert.Contains("RegisterButton NSButton \"Register\" enabled", screen);

            Assert.Equal(0, client.Quit());
        }
    }
}
