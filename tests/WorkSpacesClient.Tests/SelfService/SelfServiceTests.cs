/*
 * End-to-end tests of the self-service menu items during a DCV session. Each test starts the
 * service and a client, reaches streaming through Journeys.StartSession, opens a dialog from the
 * menu, and asserts on the screen text and client log. The service keeps the workspace's state, so
 * earlier steps in a test change what later steps see, such as volume sizes, compute type and
 * running mode. Busy is the refusal shown while the workspace is in the middle of an operation.
 */
using WorkSpacesClient.Tests.Driver;

namespace WorkSpacesClient.Tests.SelfService
{
    // The "My WorkSpace" dialogs during a DCV session of alice's ws-alice1 (STANDARD, AUTO_STOP, root 80 GiB, user 50 GiB).
    public class SelfServiceTests
    {
        /// <summary>
        /// Serves as both the window title and the closed marker when an action is refused because
        /// the workspace is busy.
        /// </summary>
        private const string Busy = "Your WorkSpace can't make this change now. Try again when its current operation has finished.";

        [Fact]
        public void WorkspaceInformationShowsTheSessionsWorkspaceAndAnUnreachableServiceIsReported()
        {
            // Not in a using, because the test disposes the service itself partway through to make
            // it unreachable.
            var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("menu WorkSpace Information");
            var screen = client.WaitFor("StatusValue NSTextField \"AVAILABLE\"");
            Assert.Contains("IdText NSTextView \"ws-alice1\"", screen);
            Assert.Contains("WorkspaceNameValue NSTextField \"WS-ALICE1\"", screen);
            Assert.Contains("UsernameValue NSTextField \"alice\"", screen);
            Assert.Contains("RegCodeValue NSTextField \"WSLOCAL+ABC123\"", screen);
            Assert.Contains("ComputeTypeValue NSTextField \"Standard\"", screen);
            Assert.Contains("IpValue NSTextField \"127.0.1.21\"", screen);
            Assert.Contains("ProtocolValue NSTextField \"DCV (WebSocket/TCP)\"", screen);
            // The session id is 36 characters of hex digits and hyphens, the length of a GUID
            // string.
            Assert.Matches("SessionIds NSTextView \"[0-9a-f-]{36}\"", screen);
            client.Send("click CloseButton");
            client.WaitFor("--- closed: WorkSpace Information ---");

            // Stops the service, so the next information request fails and shows the network error
            // window.
            service.Dispose();
            client.Send("menu WorkSpace Information");
            client.WaitFor("--- window: The request could not be completed. Check your network connection and try again. ---");
        }

        [Fact]
        public void RestartRebootsTheWorkspaceAndIsRefusedWhileItRestarts() // a restart takes 10 s
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("menu Restart WorkSpace");
            client.WaitFor("RebootConfirmationMessage NSTextField \"Restart your WorkSpace? Unsaved work is lost.\"");
            client.Send("click RebootButton");
            // The first restart is accepted and the dialog closes while the workspace reboots.
            client.WaitFor("--- closed: Restart WorkSpace ---");

            client.Send("menu Restart WorkSpace");
            client.WaitFor("RebootButton NSButton");
            // A second restart while the first is still running is refused by the service with 409
            // and shown as the Busy window.
            client.Send("click RebootButton");
            client.WaitFor($"--- window: {Busy} ---");
            client.Send("click OK");
            client.WaitFor($"--- closed: {Busy} ---");
            Assert.Contains("Self-service request selfservice/action refused: 409 INVALID_STATE The workspace is REBOOTING", client.Log);
        }

        [Fact]
        public void IncreaseDiskSizeGrowsTheUserVolumeThenTheRootVolumeUpToTheMaximum()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);
            // The dialog opens with the sizes read when the session became active.
            Assert.True(SpinWait.SpinUntil(() => client.Log.Contains("Workspace ws-alice1 of the session is AVAILABLE"), 30000));

            client.Send("menu Increase Disk Size");
            // Step one: the user volume grows first, from 50 GB to 100 GB.
            var screen = client.WaitFor("IncreaseUserVolumeSizeLabel NSTextField \"Increase the User volume from 50 GB to 100 GB.\"");
            Assert.Contains("RootVolumeSizeLabel NSTextField \"Root volume (C:): 80 GB\"", screen);
            Assert.Contains("UserVolumeSizeLabel NSTextField \"User volume (D:): 50 GB\"", screen);
            client.Send("click IncreaseButton");
            client.WaitFor("Line1 NSTextField \"Increasing the User volume from 50 GB to 100 GB.\"");
            client.Send("click CloseButton");
            // Waits past the time the change takes to apply, so the next dialog reads the new
            // sizes.
            Thread.Sleep(2500); // ws-alice1 takes 2 s to apply a change

            client.Send("menu Increase Disk Size");
            // With the user volume at 100 GB, the next step grows the root volume from 80 GB to
            // 175 GB. The label keeps the name IncreaseUserVolumeSizeLabel.
            client.WaitFor("IncreaseUserVolumeSizeLabel NSTextField \"Increase the Root volume from 80 GB to 175 GB.\"");
            client.Send("click IncreaseButton");
            client.WaitFor("Line1 NSTextField \"Increasing the Root volume from 80 GB to 175 GB.\"");
            client.Send("click CloseButton");

            client.Send("menu Increase Disk Size");
            // Both volumes are at their maximum, so the button stays disabled and the labels show
            // 175 GB and 100 GB.
            screen = client.WaitFor("IncreaseButton NSButton \"Increase\" disabled");
            Assert.Contains("IncreaseDiskSizeMessage NSTextField \"Your volumes are already at their maximum size.\"", screen);
            Assert.Contains("RootVolumeSizeLabel NSTextField \"Root volume (C:): 175 GB\"", screen);
            Assert.Contains("UserVolumeSizeLabel NSTextField \"User volume (D:): 100 GB\"", screen);
        }

        // Rebuild takes the same path to the status page (Session/SessionTests.RebuildEndsTheSessionFollowsTheWorkspaceAndReconnects).
        [Fact]
        public void ChangeComputeTypeOffersTheOtherTypesAndTheWorkspaceComesBackWithTheNewOne()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("menu Change Compute Type");
            // Five compute types are listed. The current one is marked [on] and In use, and Update
            // stays disabled until another row is chosen.
            var screen = client.WaitFor("ComputeTypeList NSTableView \"5 rows\"");
            Assert.Contains("[0] Value | 1 vCPU, 2 GiB memory", screen);
            Assert.Contains("[1] Standard [on] | 2 vCPU, 4 GiB memory | In use", screen);
            Assert.Contains("[3] Power | 4 vCPU, 16 GiB memory", screen);
            Assert.Contains("UpdateButton NSButton \"Update\" disabled", screen);
            // Row 3 is Power, the type the last step expects.
            client.Send("select ComputeTypeList 3");
            client.WaitFor("UpdateButton NSButton \"Update\" enabled");
            client.Send("click UpdateButton");
            screen = client.WaitFor("Title NSTextField \"Your WorkSpace is being updated.\"");
            Assert.Contains("Title NSTextField \"Changing your compute type\"", screen);

            // ActionButton on the update status page starts a new stream once the workspace is
            // back.
            client.Send("click ActionButton");
            client.WaitFor(Journeys.Streaming);
            client.Send("menu WorkSpace Information");
            // The information dialog confirms the new compute type.
            client.WaitFor("ComputeTypeValue NSTextField \"Power\"");
        }

        [Fact]
        public void SwitchRunningModeWaitsUntilTheWorkspaceRunsInTheNewMode()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("menu Switch Running Mode");
            var screen = client.WaitFor("RunningModeList NSTableView \"2 rows\"");
            // Row 1, the current AutoStop mode, is selected and marked In use, and Switch starts
            // disabled.
            Assert.Contains("*[1] AutoStop [on] | Your WorkSpace stops when unused and starts when you sign in. | In use", screen);
            Assert.Contains("SwitchButton NSButton \"Switch\" disabled", screen);
            client.Send("select RunningModeList 0");
            client.WaitFor("SwitchButton NSButton \"Switch\" enabled");
            client.Send("click SwitchButton");
            client.WaitFor("ResultMsg NSTextField \"Switching to AlwaysOn…\"");
            // The progress message comes first, then the result, and the dialog then closes on its
            // own.
            client.WaitFor("ResultMsg NSTextField \"Switched to AlwaysOn.\"");
            client.WaitFor("--- closed: Switch Running Mode ---");

            client.Send("menu Switch Running Mode");
            // Reopened, the dialog shows AlwaysOn as the current mode.
            client.WaitFor("*[0] AlwaysOn [on] | Your WorkSpace keeps running and is ready at once. | In use");
        }

        [Fact]
        public void EndSessionEndsTheStreamAndTheSignIn()
        {
            using var service = new ServiceRun();
            using var client = new ClientSession(service.Url);
            Journeys.StartSession(client);

            client.Send("menu End Session");
            client.WaitFor("EndSessionTitle NSTextField \"End your session?\"");
            client.Send("click EndSessionButton");
            var screen = client.WaitFor("Title NSTextField \"Your session has ended\"");
            // Ending the session also disconnects the DCV stream.
            Assert.Contains("dcv: session disconnected", screen);

            client.Send("click ActionButton");
            // ActionButton leads back to the SSO sign-in page, showing the sign-in was ended too.
            client.WaitFor(Journeys.SsoPageReady);
        }
    }
}
