/*
 * In a streaming session, the Devices dialog first lists the microphone as used in the WorkSpace.
 * Switching it to this computer and saving should turn DCV microphone redirection off. The
 * reopened dialog must show that choice kept, and switching back should turn redirection on.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.Input
{
    public class DevicesTests
    {
        private const string MicrophoneInWorkSpace = "[0]  | Microphone | Use in WorkSpace";

        [Fact]
        public void DevicesDialogListsTheSessionsMicrophoneAndSavesTheChoice()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("menu Devices");
            client.WaitFor(MicrophoneInWorkSpace);
            // Item 0 is "Use on this computer", as the line awaited next shows; item 1 gives
            // redirection back.
            client.Send("select DeviceRedirectionComboBox 0");
            client.WaitFor("[0]  | Microphone | Use on this computer");
            client.Send("click DeviceRedirectionSaveButton");
            client.WaitFor("dcv: microphone off");

            client.Send("menu Devices");
            client.WaitFor("[0]  | Microphone | Use on this computer");
            client.Send("select DeviceRedirectionComboBox 1");
            client.Send("click DeviceRedirectionSaveButton");
            client.WaitFor("dcv: microphone on");
        }
    }
}
