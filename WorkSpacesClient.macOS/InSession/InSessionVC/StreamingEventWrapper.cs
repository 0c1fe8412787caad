/*
 * Holds the dimensions, mouse handler, overlay and cursor for one streaming view. It turns that
 * view's AppKit mouse events into calls on the MouseEventHandler, passing the view's frame, the
 * local image size and the pointer's position in view coordinates. When no handler is set, mouse
 * events are dropped.
 */
using System.Drawing;
using AppKit;
using CoreGraphics;
using WorkSpacesClient.Common.Protocol.ProtocolAdapter;
using WorkSpacesClient.macOS.InSession.Mouse;

namespace WorkSpacesClient.macOS.InSession.InSessionVC;

// State and input handling shared by the Metal and the AppKit streaming views.
public class StreamingEventWrapper {
    /// <summary>
    /// One device RGB color space is shared by the images of every view.
    /// </summary>
    public static CGColorSpace ColorSpace { get; } = CGColorSpace.CreateDeviceRGB();

    private readonly NSView _view;
    private NSTrackingArea _trackingArea;

    public Rectangle AgentPerceivedWindowDimensions { get; set; }
    public Rectangle LocalImageDimension { get; set; }
    public MouseEventHandler MouseEventHandler { get; set; }
    public OverlayView OverlayView { get; set; }
    public NSCursor Cursor { get; set; } = NSCursor.ArrowCursor;

    public StreamingEventWrapper(NSView view) {
        _view = view;
    }

    /// <summary>
    /// Returning true lets a click on an inactive window reach the session instead of only
    /// activating the window.
    /// </summary>
    public bool AcceptsFirstMouse(NSEvent theEvent) => true;

    public void RightMouseDown(NSEvent theEvent) => SendButton(theEvent, MouseAdapter.MouseButtonChanged.RIGHT_BUTTON, true);
    public void RightMouseUp(NSEvent theEvent) => SendButton(theEvent, MouseAdapter.MouseButtonChanged.RIGHT_BUTTON, false);
    /// <summary>
    /// Every other button, not only the third one, is sent as the middle button.
    /// </summary>
    public void OtherMouseDown(NSEvent theEvent) => SendButton(theEvent, MouseAdapter.MouseButtonChanged.MIDDLE_BUTTON, true);
    public void OtherMouseUp(NSEvent theEvent) => SendButton(theEvent, MouseAdapter.MouseButtonChanged.MIDDLE_BUTTON, false);
    public void MouseDown(NSEvent theEvent) => SendButton(theEvent, MouseAdapter.MouseButtonChanged.LEFT_BUTTON, true);
    public void MouseUp(NSEvent theEvent) => SendButton(theEvent, MouseAdapter.MouseButtonChanged.LEFT_BUTTON, false);
    /// <summary>
    /// A drag is sent as a plain move, because the button state is sent separately with each press
    /// and release.
    /// </summary>
    public void MouseDragged(NSEvent theEvent) => MouseMoved(theEvent);
    public void MouseMoved(NSEvent theEvent) => MouseEventHandler?.SendMouseMoveEvent(theEvent, _view.Frame, LocalImageDimension, Location(theEvent));
    public void ScrollWheel(NSEvent theEvent) => MouseEventHandler?.SendMouseScrollEvent(theEvent, _view.Frame, LocalImageDimension, Location(theEvent));

    public void MouseEntered(NSEvent theEvent) {
        if (MouseEventHandler != null) {
            Cursor.Set();
        }
    }

    // One tracking area over the view, so that it gets the pointer's moves and entries while its window is key.
    public void UpdateTrackingAreas() {
        if (_trackingArea != null) {
            _view.RemoveTrackingArea(_trackingArea);
        }
        // With InVisibleRect, AppKit keeps the area matched to the visible rect, and removing the
        // old area first keeps only one area registered.
        _trackingArea = new NSTrackingArea(_view.Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.MouseMoved | NSTrackingAreaOptions.ActiveInKeyWindow | NSTrackingAreaOptions.InVisibleRect, _view, null);
        _view.AddTrackingArea(_trackingArea);
    }

    private void SendButton(NSEvent theEvent, MouseAdapter.MouseButtonChanged button, bool pressed) =>
        MouseEventHandler?.SendMouseEvent(theEvent, _view.Frame, LocalImageDimension, Location(theEvent), button, pressed);

    /// <summary>
    /// A null view means window coordinates, so the event's location in the window becomes a point
    /// in this view.
    /// </summary>
    private CGPoint Location(NSEvent theEvent) => _view.ConvertPointFromView(theEvent.LocationInWindow, null);
}
