// Stand-in for Apple's AppKit binding (.NET for macOS): alerts shown as console windows; a click on one of their buttons answers them.
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public class NSAlert : NSObject
    {
        const int ModalResponseStop = -1000;
        readonly List<NSButton> _buttons = new List<NSButton>();
        Action<nint> _completion;
        bool _modal;
        nint _modalResponse;

        public NSAlert()
        {
            Window = new AlertPanel(this);
        }

        public string MessageText { get; set; }
        public string InformativeText { get; set; }
        public NSAlertStyle AlertStyle { get; set; }
        public NSImage Icon { get; set; }
        public NSView AccessoryView { get; set; }
        public NSWindow Window { get; }
        public NSButton[] Buttons => _buttons.ToArray();

        public NSButton AddButton(string title)
        {
            var button = new NSButton { Title = title, Target = this, Action = new Selector("buttonPressed:") };
            _buttons.Add(button);
            return button;
        }

        /// <summary>
        /// Empty in this stub. In AppKit, Layout arranges the alert's views at once instead of
        /// waiting until just before the alert is shown.
        /// </summary>
        public void Layout()
        {
        }

        public nint RunModal()
        {
            _modal = true;
            Window.Show(true);
            StandInConsole.Refresh();
            MainLoop.Run();
            NSApplication.SharedApplication.ContinueTerminating();
            return _modalResponse;
        }

        public void BeginSheet(NSWindow window) => BeginSheetForResponse(window, null);

        public void BeginSheet(NSWindow window, Action onEnded) => BeginSheetForResponse(window, _ => onEnded?.Invoke());

        public void BeginSheet(NSWindow window, Action<nint> handler) => BeginSheetForResponse(window, handler);

        /// <summary>
        /// This stub ignores the window and opens the alert as a console window of its own. AppKit
        /// attaches the alert as a sheet to that window.
        /// </summary>
        public void BeginSheetForResponse(NSWindow window, Action<nint> handler)
        {
            _completion = handler;
            Window.Show(true);
        }

        [Export("buttonPressed:")]
        void ButtonPressed(NSButton sender) => End(1000 + _buttons.IndexOf(sender));

        internal void End(nint response = ModalResponseStop)
        {
            Window.Close();
            if (_modal)
            {
                _modal = false;
                _modalResponse = response;
                MainLoop.Stop();
            }
            else if (_completion != null)
            {
                var completion = _completion;
                _completion = null;
                completion(response);
            }
        }

        internal sealed class AlertPanel : NSWindow
        {
            NSTextField _informativeText;

            public AlertPanel(NSAlert alert)
            {
                Alert = alert;
            }

            internal NSAlert Alert { get; }

            internal override string ConsoleTitle => Alert.MessageText;

            internal override IEnumerable<(string Name, NSObject Item)> ConsoleItems
            {
                get
                {
                    if (!string.IsNullOrEmpty(Alert.InformativeText))
                    {
                        _informativeText ??= new NSTextField { Editable = false };
                        _informativeText.StringValue = Alert.InformativeText;
                        yield return ("InformativeText", _informativeText);
                    }
                    var accessories = Alert.AccessoryView is NSScrollView scroll ? new[] { scroll.DocumentView }
                        : Alert.AccessoryView?.Subviews.Length > 0 ? Alert.AccessoryView.Subviews
                        : new[] { Alert.AccessoryView };
                    for (var i = 0; i < accessories.Length; i++)
                    {
                        if (accessories[i] != null)
                        {
                            yield return (accessories[i].Identifier ?? $"Accessory{i + 1}", accessories[i]);
                        }
                    }
                    foreach (var button in Alert._buttons)
                    {
                        yield return (button.Title, button);
                    }
                }
            }
        }
    }
}
