using System;

using Foundation;
using System.Threading.Tasks;
using AppKit;
using WebKit;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.macOS.InSession.Keyboard;

namespace WorkSpacesClient.macOS.UI.CustomView
{
    /// <summary>
    /// Web view that sends Command edit shortcuts through the shared key-equivalent handler, hides
    /// context-menu items, and delays delivery of Return and Enter.
    /// </summary>
    [Register("CustomWKWebView")]
    public class CustomWKWebView : WKWebView
    {
        public CustomWKWebView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public CustomWKWebView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Initialize private fields int the View
        /// </summary>
        private void Initialize()
        {
        }
        
        public override bool PerformKeyEquivalent(NSEvent theEvent)
        {
            // Command X/C/V/A/Z become edit actions sent along the responder chain. Every other
            // key equivalent gets WKWebView's own handling.
            return this.PerformKeyEquivalent(theEvent, base.PerformKeyEquivalent);
        }
        
        public override void KeyDown(NSEvent theEvent)
        {
            ForceUIUpdateIfNeeded(theEvent, true);
        }

        public override void KeyUp(NSEvent theEvent)
        {
            ForceUIUpdateIfNeeded(theEvent, false);
        }

        //Use this to make sure the context menu never shows for WKWebViews
        public override void WillOpenMenu(NSMenu menu, NSEvent theEvent)
        {
            foreach (NSMenuItem item in menu?.Items)
            {
                // Every item is hidden, so the menu has nothing visible when base opens it.
                item.Hidden = true;
            }

            base.WillOpenMenu(menu, theEvent);
        }

        private void ForceUIUpdateIfNeeded(NSEvent keyboardEvent, bool isKeyDown)
        {
            // The enter key will trigger a key event when the element looses focus.
            //  Forcing a delay and a full UI update will trigger the focus event even when the element looses focus.
            if (keyboardEvent.KeyCode == MacOSKeyboardMap.MacKeyCodes.Return || keyboardEvent.KeyCode == MacOSKeyboardMap.MacKeyCodes.KeypadEnter) // return or enter
            {
                Log.Verbose($"setup delay enter key event keydown ? {isKeyDown}");

                try
                {
                    //Give 200 milliseconds for the engine (Javascript) so it can process the enter key and get the latest UI results
                    Task.Delay(200).ContinueWith(t =>
                    {
                        // The continuation runs on a thread-pool thread, while AppKit event
                        // handling has to run on the main thread.
                        InvokeOnMainThread(() =>
                        {
                            Log.Verbose($"trigger delayed enter key event keydown ? {isKeyDown}");
                            HandleKeyEvent(keyboardEvent, isKeyDown);
                        });
                    });
                }
                catch (Exception ex)
                {
                    Log.Error($"exception when delaying enter key: {ex}");

                    // If scheduling fails, the key is delivered at once so that it is not lost.
                    HandleKeyEvent(keyboardEvent, isKeyDown);
                }
            }
            else
            {
                HandleKeyEvent(keyboardEvent, isKeyDown);
            }
        }

        /// <summary>
        /// Calls the base handlers directly, because going through the overrides would delay the
        /// key again.
        /// </summary>
        private void HandleKeyEvent(NSEvent keyboardEvent, bool isKeyDown)
        {
            if (isKeyDown)
            {
                base.KeyDown(keyboardEvent);
            }
            else
            {
                base.KeyUp(keyboardEvent);
            }
        }
    }
}
