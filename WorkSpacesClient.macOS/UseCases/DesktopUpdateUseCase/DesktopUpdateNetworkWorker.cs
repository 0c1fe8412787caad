using WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase;

namespace WorkSpacesClient.macOS.UseCases.DesktopUpdateUseCase;

// Sparkle (DesktopUpdateWorker) downloads the appcast itself; nothing is asked of the network worker yet.
public class DesktopUpdateNetworkWorker : IDesktopUpdateNetworkWorker
{
}
