/*
 * A layer-backed button that changes its background while the mouse hovers and draws a border
 * while it has keyboard focus. The tracking area feeds MouseEntered and MouseExited. MouseExited
 * checks the first responder, so the pointer leaving does not undo the focus look.
 */
using CoreGraphics;
using AppKit;
using WorkSpacesClient.macOS.InSession.Keyboard;

namespace WorkSpacesClient.macOS.UI
{
    public class HoverButton : NSButton
    {
        NSTrackingArea _trackingArea;
        public CGColor NormalBackgroundColor { get; set; }
        public CGColor HoverBackgroundColor { get; set; }

        public CGColor FocusBorderColor { get; set; }

        public HoverButton()
        {
            // Turning the layer on here gives the colour and border code a Layer to set. The
            // system focus ring is off because the border takes its place.
            WantsLayer = true;
            FocusRingType = NSFocusRingType.None;
        }
        /// <summary>
        /// The key-view check and the first-responder check both follow RefusesFirstResponder, so
        /// setting that flag takes the button out of keyboard focus.
        /// </summary>
        public override bool CanBecomeKeyView => !RefusesFirstResponder;

        public override bool AcceptsFirstResponder()
        {
            return !RefusesFirstResponder;
        }

        public override bool BecomeFirstResponder()
        {
            bool result = base.BecomeFirstResponder();
            if (result)
            {
                // Focus uses the hover colour, or the normal colour when no hover colour is set.
                // The border colour falls back from FocusBorderColor to the hover colour, then to
                // the normal colour.
                Layer.BackgroundColor = HoverBackgroundColor ?? NormalBackgroundColor;
                Layer.BorderWidth = 2.0f;
                Layer.BorderColor = FocusBorderColor ?? HoverBackgroundColor ?? NormalBackgroundColor;
            }
            return result;
        }

        public override bool ResignFirstResponder()
        {
            bool result = base.ResignFirstResponder();
            // Resets the look even when base refused to resign.
            Layer.BackgroundColor = NormalBackgroundColor;
            Layer.BorderWidth = 0.0f;
            return result;
        }

        /// <summary>
        /// Return, keypad Enter and Space click the button; every other key goes to base.
        /// </summary>
        public override void KeyDown(NSEvent theEvent)
        {
            //Send KeyDown to. return and space
            if (theEvent.KeyCode == MacOSKeyboardMap.MacKeyCodes.Return || theEvent.KeyCode == MacOSKeyboardMap.MacKeyCodes.KeypadEnter || theEvent.KeyCode == MacOSKeyboardMap.MacKeyCodes.Space)
            {
                this.PerformClick(this);
            }
            else
            {
                base.KeyDown(theEvent);
            }
        }

        public override void UpdateTrackingAreas()
        {
            base.UpdateTrackingAreas();
            // The old area is removed before a new one is added, so bounds changes don't pile up
            // duplicate areas.
            if (_trackingArea != null)
            {
                RemoveTrackingArea(_trackingArea);
            }

            // InVisibleRect makes the area follow the visible rect and ignore the Bounds passed.
            // ActiveAlways keeps hover working when the window isn't key.
            _trackingArea = new NSTrackingArea(
                Bounds,
                NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveAlways | NSTrackingAreaOptions.InVisibleRect,
                this,
                null
                );
            AddTrackingArea(_trackingArea);
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);
            if (HoverBackgroundColor != null)
            {
                Layer.BackgroundColor = HoverBackgroundColor;
            }
        }

        public override void MouseExited(NSEvent theEvent)
        {
            base.MouseExited(theEvent);
            if (NormalBackgroundColor != null)
            {
                // A focused button keeps its focus background after the pointer leaves.
                bool isCurrentlyFocusedOnCurrentButton = Window?.FirstResponder == this;
                if (!isCurrentlyFocusedOnCurrentButton)
                {
                    Layer.BackgroundColor = NormalBackgroundColor;
                }
            }
        }
    }
}
