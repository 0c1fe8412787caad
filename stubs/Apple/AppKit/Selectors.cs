// Stand-in for the Objective-C message send of Apple's runtime (.NET for macOS), as AppKit uses it for delegates and target/action.
using ObjCRuntime;

namespace AppKit
{
    internal static class Selectors
    {
        // Sends the selector (with as many arguments as it has colons) when the target implements it; returns the method's result, else null.
        internal static object Send(object target, string selector, params object[] args) =>
            Runtime.TryInvoke(target, selector, out var result, args.Take(selector.Count(c => c == ':')).ToArray()) ? result : null;
    }
}
