/*
 * Converts AppKit mouse events into calls on a mouse protocol adapter and scales each position
 * from the local image size to the view frame. Clicks and scrolls are sent at once, while moves go
 * through a throttler built with a 4 ms interval. Button state comes from NSEvent's global
 * pressed-button mask rather than from the event itself. Scroll deltas become whole wheel steps
 * plus precise values, and trackpad-style vertical deltas are carried over between calls in one
 * accumulator.
 */
using System;
using AppKit;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.Common.Constants;
using CoreGraphics;

namespace WorkSpacesClient.macOS.InSession.Mouse
{
using WorkSpacesClient.Common.Protocol;
using System.Drawing;

    public class MouseEventHandler
    {
        private IMouseEventProtocolAdapter _mouseEventProtocolAdapter;
        private int _accumulateDeltaY = 0;
        private readonly UiThrottler _throttler;
        private IMacOsWindowManager _windowManager;
        /// <summary>
        /// Precise scroll units per wheel step, and also the multiplier applied to non-precise
        /// deltas.
        /// </summary>
        private const int MOUSE_WHEEL_DELTA_THRESHOULD = 40;

        public MouseEventHandler(IMouseEventProtocolAdapter mouseEventProtocolAdapter, IMacOsWindowManager windowManager)
        {
            _mouseEventProtocolAdapter = mouseEventProtocolAdapter;
            _windowManager = windowManager;
            _throttler = new UiThrottler(TimeSpan.FromMilliseconds(4));
        }

        public void SendMouseEvent(NSEvent theEvent, CGRect Frame, Rectangle localImageDimension, CGPoint position, MouseAdapter.MouseButtonChanged mouseButtonChanged, bool pressed)
        {
            if (_mouseEventProtocolAdapter == null)
                return;

            var currentKeys = (int)NSEvent.CurrentPressedMouseButtons;

            if (pressed)
            {
                // Adds the event's own button as a bit, ButtonNumber 0 giving 1 and 1 giving 2, so
                // that button counts as down even if the global mask lacks it.
                var mouseButton = (int)Math.Pow(2, theEvent.ButtonNumber);
                currentKeys |= mouseButton;
            }

            // In the AppKit mask bit 0 is the left button, bit 1 the right and bit 2 the next
            // button, which is read here as middle.
            var mouseButtonPressed = new MouseAdapter.MouseButtonPressedState()
            {
             LeftPressed = Constants.GetBit(currentKeys, 0),
             MiddlePressed = Constants.GetBit(currentKeys, 2),
             RightPressed = Constants.GetBit(currentKeys, 1)
            };

            // Control with the left button is sent as a right press while the shortcut setting is
            // on, and it is on when it has no stored value.
            if (NSEvent.CurrentModifierFlags.HasFlag(NSEventModifierMask.ControlKeyMask) && mouseButtonPressed.LeftPressed && IsControlRightClickEnabled())
            {
                mouseButtonPressed.LeftPressed = false;

                mouseButtonPressed.RightPressed = true;
            }

            CGPoint scaledPosition = ConvertToScaledLocation(position, Frame, localImageDimension);
            var frame = new Rectangle((int)Frame.X, (int)Frame.Y, (int)Frame.Size.Width, (int)Frame.Size.Height);
            _mouseEventProtocolAdapter.SendMouseEvent((int)(scaledPosition.X), (int)(scaledPosition.Y), frame, mouseButtonPressed, mouseButtonChanged);
        }

        private CGPoint ConvertToScaledLocation(CGPoint position, CGRect frame, Rectangle localImageDimension)
        {
            // Maps local image units to frame units: x 500 with frame width 1920 and image width
            // 960 gives 1000. Callers truncate the result to int.
            return new CGPoint((position.X * frame.Width) / localImageDimension.Width,
                (position.Y * frame.Height) / localImageDimension.Height);
        }

        public void SendMouseMoveEvent(NSEvent theEvent, CGRect Frame, Rectangle localImageDimension, CGPoint position)
        {
            if (_mouseEventProtocolAdapter == null)
                return;

            // The button mask is read when the throttled action runs, while position and frame are
            // the ones captured from this call.
            _throttler.Throttle(() =>
            {
                var currentKeys = (int)NSEvent.CurrentPressedMouseButtons;
                var mouseButtonPressed = new MouseAdapter.MouseButtonPressedState()
                {
                    LeftPressed = Constants.GetBit(currentKeys, 0),
                    MiddlePressed = Constants.GetBit(currentKeys, 2),
                    RightPressed = Constants.GetBit(currentKeys, 1)
                };

                CGPoint scaledPosition = ConvertToScaledLocation(position, Frame, localImageDimension);
                var frame = new Rectangle((int)Frame.X, (int)Frame.Y, (int)Frame.Size.Width, (int)Frame.Size.Height);
                _mouseEventProtocolAdapter.SendMouseMoveEvent((int)(scaledPosition.X), (int)(scaledPosition.Y), frame, mouseButtonPressed);
            });
        }

        /* method for handling mouse wheel scrolling, converts the mouse wheel deltas on OSX
         * to the mouse wheel data sent to the host
         */
        public void SendMouseScrollEvent(NSEvent theEvent, CGRect Frame, Rectangle localImageDimension, CGPoint position)
        {
            var currentKeys = (int)NSEvent.CurrentPressedMouseButtons;
            var mouseButtonChangedY = 0;
            int mouseButtonChangedPreciseY;
            int mouseButtonChangedPreciseX;

            if (theEvent.HasPreciseScrollingDeltas)
            {
                mouseButtonChangedPreciseY = (int)theEvent.ScrollingDeltaY;
                mouseButtonChangedPreciseX = (int)theEvent.ScrollingDeltaX;
                // Precise deltas accumulate in steps of 40: with 30 carried and a delta of 25, the
                // sum 55 gives one step and 15 is kept. C# division and remainder keep the sign of
                // the sum, so 0 carried and -50 give -1 and -10.
                mouseButtonChangedY = (_accumulateDeltaY + (int)theEvent.ScrollingDeltaY) / MOUSE_WHEEL_DELTA_THRESHOULD;
                _accumulateDeltaY = (_accumulateDeltaY + (int)theEvent.ScrollingDeltaY) % MOUSE_WHEEL_DELTA_THRESHOULD;
            }
            else
            {
                // Non-precise events give one step in the delta's sign. The precise values are the
                // int-truncated deltas times 40, so a delta of 0.5 gives 0.
                if (theEvent.ScrollingDeltaY > 0)
                {
                    mouseButtonChangedY = 1;
                }
                else if (theEvent.ScrollingDeltaY < 0)
                {
                    mouseButtonChangedY = -1;
                }
                mouseButtonChangedPreciseY = (int)theEvent.ScrollingDeltaY * MOUSE_WHEEL_DELTA_THRESHOULD;
                mouseButtonChangedPreciseX = (int)theEvent.ScrollingDeltaX * MOUSE_WHEEL_DELTA_THRESHOULD;
            }

            // Precise X is sent negated but precise Y is not, and MouseWheelChangedX carries the
            // raw truncated X delta rather than a step count.
            var mouseButtonPressed = new MouseAdapter.MouseButtonPressedState()
            {
                LeftPressed = Constants.GetBit(currentKeys, 0),
                MiddlePressed = Constants.GetBit(currentKeys, 2),
                RightPressed = Constants.GetBit(currentKeys, 1),
                MouseWheelChangedX = (int)theEvent.ScrollingDeltaX,
                MouseWheelChangedY = mouseButtonChangedY,
                MouseWheelChangedPreciseX = -mouseButtonChangedPreciseX,
                MouseWheelChangedPreciseY = mouseButtonChangedPreciseY
            };
            const MouseAdapter.MouseButtonChanged mouseButtonChanged = MouseAdapter.MouseButtonChanged.MOUSE_WHEEL;

            CGPoint scaledPosition = ConvertToScaledLocation(position, Frame, localImageDimension);

            var frame = new Rectangle((int)Frame.X, (int)Frame.Y, (int)Frame.Size.Width, (int)Frame.Size.Height);
            _mouseEventProtocolAdapter.SendMouseEvent((int)(scaledPosition.X), (int)(scaledPosition.Y), frame, mouseButtonPressed, mouseButtonChanged);
        }
        private bool IsControlRightClickEnabled()
        {
            if (!_windowManager.Settings.RightClickShortcutEnabled.HasValue)
            {
                return true;
            }

            return _windowManager.Settings.RightClickShortcutEnabled.Value;
        }
    }
}
