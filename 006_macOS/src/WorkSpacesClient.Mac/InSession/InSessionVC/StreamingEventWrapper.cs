using System.Drawing;
using AppKit;
using CoreGraphics;
using WorkSpacesClient.macOS.InSession.Mouse;

namespace WorkSpacesClient.macOS.InSession.InSessionVC;

// State and input handling shared by the Metal and the AppKit streaming views.
public class StreamingEventWrapper {
    public static CGColorSpace ColorSpace { get; } = CGColorSpace.CreateDeviceRGB();

    private readonly NSView _view;

    public Rectangle AgentPerceivedWindowDimensions { get; set; }
    public Rectangle LocalImageDimension { get; set; }
    public MouseEventHandler MouseEventHandler { get; set; }
    public OverlayView OverlayView { get; set; }
    public NSCursor Cursor { get; set; } = NSCursor.ArrowCursor;

    public StreamingEventWrapper(NSView view) {
        _view = view;
    }

    public bool AcceptsFirstMouse(NSEvent theEvent) => true;

    public void RightMouseDown(NSEvent theEvent) => throw new NotImplementedException();
    public void RightMouseUp(NSEvent theEvent) => throw new NotImplementedException();
    public void OtherMouseDown(NSEvent theEvent) => throw new NotImplementedException();
    public void OtherMouseUp(NSEvent theEvent) => throw new NotImplementedException();
    public void MouseDown(NSEvent theEvent) => throw new NotImplementedException();
    public void MouseUp(NSEvent theEvent) => throw new NotImplementedException();
    public void MouseDragged(NSEvent theEvent) => throw new NotImplementedException();
    public void MouseMoved(NSEvent theEvent) => throw new NotImplementedException();
    public void MouseEntered(NSEvent theEvent) => throw new NotImplementedException();
    public void ScrollWheel(NSEvent theEvent) => throw new NotImplementedException();
    public void UpdateTrackingAreas() => throw new NotImplementedException();
}
