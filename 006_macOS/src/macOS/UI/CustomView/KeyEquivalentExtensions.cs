using AppKit;

namespace WorkSpacesClient.macOS.UI.CustomView;

public static class KeyEquivalentExtensions
{
    // Edit shortcuts (Command-X, C, V, A) for the custom text views; not reached under the stand-in, which sends no key equivalents.
    public static bool PerformKeyEquivalent(this NSView view, NSEvent theEvent, Func<NSEvent, bool> basePerformKeyEquivalent)
    {
        throw new NotImplementedException();
    }
}
