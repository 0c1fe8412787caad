using WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase;

namespace WorkSpacesClient.macOS.UseCases.DesktopUpdateUseCase;

// Updates are found and installed by Sparkle (DesktopUpdateWorker); nothing is asked of the gateway yet.
public class DesktopUpdateGateway : IDesktopUpdateGateway
{
}
