/*
 * Draws the remote session's frames with AppKit. Update allocates a pinned buffer at the agent's
 * display size and publishes its address in Ptr for whatever writes the frames; Draw asks AppKit
 * to repaint; and DrawRect scales the image onto the view's bounds. Mouse events, the cursor and
 * the dimensions are delegated to a StreamingEventWrapper bound to this view. The buffer is sized
 * from AgentPerceivedWindowDimensions at the moment Update runs, and Update releases the old
 * buffer first, so any Ptr value taken earlier becomes invalid.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using AppKit;
using CoreGraphics;
using Foundation;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.macOS.InSession.Mouse;

namespace WorkSpacesClient.macOS.InSession.InSessionVC
{
    // Streaming view for Macs without Metal: the agent's frame buffer is drawn by AppKit.
    [Register("NSStreamingView")]
    public class NSStreamingView : NSView, IStreamingView
    {
        /// <summary>
        /// _data is the pixel array and _handle pins it so that Ptr stays valid, while _provider
        /// and _image wrap it for Core Graphics; Update rebuilds all four and CleanUp releases
        /// them.
        /// </summary>
        private readonly StreamingEventWrapper _streamingEventWrapper;
        private byte[] _data;
        private GCHandle _handle;
        private CGDataProvider _provider;
        private CGImage _image;
        private bool _disposed;

        public nint Ptr { get; set; }

        public Rectangle AgentPerceivedWindowDimensions
        {
            get => _streamingEventWrapper.AgentPerceivedWindowDimensions;
            set => _streamingEventWrapper.AgentPerceivedWindowDimensions = value;
        }

        public Rectangle LocalImageDimension
        {
            get => _streamingEventWrapper.LocalImageDimension;
            set => _streamingEventWrapper.LocalImageDimension = value;
        }

        public MouseEventHandler MouseEventHandler
        {
            get => _streamingEventWrapper.MouseEventHandler;
            set => _streamingEventWrapper.MouseEventHandler = value;
        }

        public OverlayView OverlayView
        {
            get => _streamingEventWrapper.OverlayView;
            set => _streamingEventWrapper.OverlayView = value;
        }

        public NSCursor Cursor
        {
            get => _streamingEventWrapper.Cursor;
            set => _streamingEventWrapper.Cursor = value;
        }

        public NSStreamingView(CGRect frameRect) : base(frameRect)
        {
            AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable;
            _streamingEventWrapper = new StreamingEventWrapper(this);
        }

        public void Update()
        {
            if (_disposed)
            {
                return;
            }
            CleanUp();
            Log.Debug($"Bounds {Bounds.Width}x{Bounds.Height} provided {AgentPerceivedWindowDimensions.Width}x{AgentPerceivedWindowDimensions.Height} local {LocalImageDimension.Width}x{LocalImageDimension.Height}");
            // Each pixel takes 4 bytes, and the nint cast keeps the product from overflowing int;
            // for example, 1920x1080 gives 8,294,400 bytes.
            _data = new byte[(nint)4 * AgentPerceivedWindowDimensions.Width * AgentPerceivedWindowDimensions.Height];
            _handle = GCHandle.Alloc(_data, GCHandleType.Pinned);
            Ptr = _handle.AddrOfPinnedObject();
            _provider = new CGDataProvider(_data);
            // The image uses 8 bits per channel, 32 bits per pixel and rows of width*4 bytes;
            // 32-bit little-endian order with alpha first stores each pixel in memory as blue,
            // green, red, alpha.
            _image = new CGImage(AgentPerceivedWindowDimensions.Width, AgentPerceivedWindowDimensions.Height, 8, 32, AgentPerceivedWindowDimensions.Width * 4, StreamingEventWrapper.ColorSpace, CGBitmapFlags.ByteOrder32Little | CGBitmapFlags.First, _provider, null, false, CGColorRenderingIntent.Default);
        }

        public void Draw()
        {
            // This only marks the view dirty; AppKit calls DrawRect on its next display pass.
            NeedsDisplay = true;
        }

        public override void DrawRect(CGRect dirtyRect)
        {
            // Before the first Update, or after disposal, there is no image and nothing is drawn.
            if (_image != null)
            {
                NSGraphicsContext.CurrentContext.CGContext.DrawImage(Bounds, _image);
            }
        }

        public override void ResetCursorRects()
        {
            base.ResetCursorRects();
            // A single cursor rect covers the whole view, so the session's cursor shows anywhere
            // inside it.
            AddCursorRect(Bounds, Cursor);
        }

        public void HideView()
        {
            Hidden = true;
            NeedsDisplay = true;
        }

        public void ShowView()
        {
            Hidden = false;
            NeedsDisplay = true;
        }

        private void CleanUp()
        {
            _image?.Dispose();
            _image = null;
            _provider?.Dispose();
            _provider = null;
            // The handle is freed only when a buffer exists, because freeing an unallocated
            // GCHandle throws InvalidOperationException.
            if (_data != null)
            {
                _data = null;
                // Ptr is zeroed together with the buffer, so a reader sees IntPtr.Zero rather than
                // a released address.
                Ptr = IntPtr.Zero;
                _handle.Free();
            }
        }

        public override bool AcceptsFirstMouse(NSEvent theEvent) => _streamingEventWrapper.AcceptsFirstMouse(theEvent);

        public override void RightMouseDown(NSEvent theEvent) => _streamingEventWrapper.RightMouseDown(theEvent);

        public override void RightMouseUp(NSEvent theEvent) => _streamingEventWrapper.RightMouseUp(theEvent);

        public override void OtherMouseDown(NSEvent theEvent) => _streamingEventWrapper.OtherMouseDown(theEvent);

        public override void OtherMouseUp(NSEvent theEvent) => _streamingEventWrapper.OtherMouseUp(theEvent);

        /// <summary>
        /// Drags with other buttons are reported as plain moves, in the same way as left drags.
        /// </summary>
        public override void OtherMouseDragged(NSEvent theEvent) => _streamingEventWrapper.MouseDragged(theEvent);

        public override void MouseDown(NSEvent theEvent) => _streamingEventWrapper.MouseDown(theEvent);

        public override void MouseUp(NSEvent theEvent) => _streamingEventWrapper.MouseUp(theEvent);

        public override void MouseDragged(NSEvent theEvent) => _streamingEventWrapper.MouseDragged(theEvent);

        public override void MouseMoved(NSEvent theEvent) => _streamingEventWrapper.MouseMoved(theEvent);

        public override void MouseEntered(NSEvent theEvent) => _streamingEventWrapper.MouseEntered(theEvent);

        public override void ScrollWheel(NSEvent theEvent) => _streamingEventWrapper.ScrollWheel(theEvent);

        public override void UpdateTrackingAreas()
        {
            base.UpdateTrackingAreas();
            _streamingEventWrapper.UpdateTrackingAreas();
        }

        protected override void Dispose(bool disposing)
        {
            // _disposed makes cleanup run only once and turns any later Update call into a no-op.
            if (!_disposed)
            {
                _disposed = true;
                CleanUp();
            }
            base.Dispose(disposing);
        }
    }
}
