using AppKit;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UI.CustomView;

public static class KeyEquivalentExtensions
{
    /// <summary>
    /// Keys must equal CharactersIgnoringModifiers exactly. Any other character falls through to
    /// the base handler.
    /// </summary>
    private static readonly Dictionary<string, string> EditActions = new Dictionary<string, string>
    {
        ["x"] = "cut:",
        ["c"] = "copy:",
        ["v"] = "paste:",
        ["a"] = "selectAll:",
        ["z"] = "undo:",
    };

    // Edit shortcuts (Command-X, C, V, A, Z) for the custom text views, which have no Edit menu to send them.
    public static bool PerformKeyEquivalent(this NSView view, NSEvent theEvent, Func<NSEvent, bool> basePerformKeyEquivalent)
    {
        if (theEvent.ModifierFlags.HasFlag(NSEventModifierMask.CommandKeyMask) && EditActions.TryGetValue(theEvent.CharactersIgnoringModifiers, out var action))
        {
            // A null target sends the selector along the responder chain from the first responder.
            // The result is true only if some responder handled it.
            return NSApplication.SharedApplication.SendAction(new Selector(action), null, view);
        }
        return basePerformKeyEquivalent(theEvent);
    }
}
