// Stand-in for a Mac's keyboard and mouse (AppKit, .NET for macOS): the console's `key` and `mouse` make the events that AppKit delivers.
using System.Globalization;
using System.Runtime.InteropServices;
using CoreGraphics;

namespace AppKit
{
    public static partial class StandInConsole
    {
        // Each modifier's left-hand key and the flags it sets while down.
        static readonly Dictionary<string, (ushort Code, ulong Flags)> _modifierKeys = new Dictionary<string, (ushort, ulong)>(StringComparer.OrdinalIgnoreCase)
        {
            ["shift"] = (56, 0x20002),
            ["ctrl"] = (59, 0x40001),
            ["alt"] = (58, 0x80020),
            ["cmd"] = (55, 0x100008),
        };

        static readonly string[] _buttons = { "left", "right", "middle" };

        // What the keys with codes 0 to 50 type on a US keyboard.
        const string KeyCharacters = "asdfhgzxcv§bqweryt123465=97-80]ou[ip\rlj'k;\\,/nm.\t `";

        static CGPoint _pointer;
        static NSView _mouseDownView;

        static partial void Key(string[] words)
        {
            if (!ushort.TryParse(words[1], out var code) || !words.Skip(2).All(_modifierKeys.ContainsKey))
            {
                Console.WriteLine("usage: key CODE [shift] [ctrl] [alt] [cmd] (a macOS virtual key code)");
                return;
            }
            Holding(words.Skip(2), () =>
            {
                foreach (var type in new[] { NSEventType.KeyDown, NSEventType.KeyUp })
                {
                    // Codes past the end of KeyCharacters get an empty CharactersIgnoringModifiers
                    // here, unlike a Mac, where keys such as Delete or the arrows carry characters
                    // of their own.
                    NSApplication.SharedApplication.SendKeyEvent(new NSEvent
                    {
                        Type = type,
                        KeyCode = code,
                        CharactersIgnoringModifiers = code < KeyCharacters.Length ? KeyCharacters[code].ToString() : "",
                        ModifierFlags = NSEvent.CurrentModifierFlags,
                    });
                }
            });
        }

        static partial void Mouse(string[] words)
        {
            var action = words[1].ToLowerInvariant();
            var count = action == "scroll" ? 1 : 2;
            var numbers = words.Skip(2).Take(count)
                .Select(w => double.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : double.NaN).ToArray();
            var rest = words.Skip(2 + count).ToList();
            if (action is not ("move" or "down" or "up" or "scroll") || numbers.Length < count || numbers.Any(double.IsNaN)
                || !rest.All(w => _modifierKeys.ContainsKey(w) || action is "down" or "up" && _buttons.Contains(w.ToLowerInvariant())))
            {
                Console.WriteLine("usage: mouse move X Y | mouse down|up X Y [left|right|middle] | mouse scroll DY, each with [shift] [ctrl] [alt] [cmd] held (points in the key window)");
                return;
            }
            var button = Math.Max(0, Array.FindIndex(_buttons, b => rest.Contains(b, StringComparer.OrdinalIgnoreCase)));
            Holding(rest.Where(_modifierKeys.ContainsKey), () =>
            {
                if (count == 2)
                {
                    _pointer = new CGPoint(numbers[0], numbers[1]);
                }
                var theEvent = new NSEvent
                {
                    LocationInWindow = _pointer,
                    ButtonNumber = button,
                    ModifierFlags = NSEvent.CurrentModifierFlags,
                    ScrollingDeltaY = count == 1 ? (NFloat)numbers[0] : 0,
                };
                var contentView = NSApplication.SharedApplication.KeyWindow?.ContentView;
                var view = contentView?.HitTest(_pointer);
                var bit = (nuint)1 << button;
                switch (action)
                {
                    // Only the left (bit 0) and middle (bit 2) buttons turn a move into a drag, so
                    // a move with just the right button held goes to TrackMouse, where AppKit
                    // would send RightMouseDragged to the view that took the mouse-down.
                    case "move" when (NSEvent.CurrentPressedMouseButtons & 1) != 0:
                        _mouseDownView?.MouseDragged(theEvent);
                        break;
                    case "move" when (NSEvent.CurrentPressedMouseButtons & 4) != 0:
                        _mouseDownView?.OtherMouseDragged(theEvent);
                        break;
                    case "move":
                        contentView?.TrackMouse(theEvent);
                        break;
                    case "down":
                        NSEvent.CurrentPressedMouseButtons |= bit;
                        _mouseDownView = view;
                        Button(view, button, theEvent, true);
                        break;
                    case "up" when (NSEvent.CurrentPressedMouseButtons & bit) != 0:
                        NSEvent.CurrentPressedMouseButtons &= ~bit;
                        Button(_mouseDownView, button, theEvent, false);
                        break;
                    case "scroll":
                        view?.ScrollWheel(theEvent);
                        break;
                }
            });
        }

        static void Button(NSView view, int button, NSEvent theEvent, bool down)
        {
            if (view != null)
            {
                (down ? new Action<NSEvent>[] { view.MouseDown, view.RightMouseDown, view.OtherMouseDown }
                    : new Action<NSEvent>[] { view.MouseUp, view.RightMouseUp, view.OtherMouseUp })[button](theEvent);
            }
        }

        // Presses the modifiers one after another (each a FlagsChanged event, as on a Mac), runs the action while they are
        // held, then releases them.
        static void Holding(IEnumerable<string> modifiers, Action action)
        {
            var keys = modifiers.Select(m => _modifierKeys[m]).ToList();
            foreach (var key in keys)
            {
                FlagsChanged(key.Code, NSEvent.CurrentModifierFlags | (NSEventModifierMask)key.Flags);
            }
            try
            {
                action();
            }
            finally
            {
                foreach (var key in Enumerable.Reverse(keys))
                {
                    FlagsChanged(key.Code, NSEvent.CurrentModifierFlags & ~(NSEventModifierMask)key.Flags);
                }
            }
        }

        static void FlagsChanged(ushort code, NSEventModifierMask flags)
        {
            NSEvent.CurrentModifierFlags = flags;
            NSApplication.SharedApplication.SendKeyEvent(new NSEvent { Type = NSEventType.FlagsChanged, KeyCode = code, ModifierFlags = flags });
        }
    }
}
