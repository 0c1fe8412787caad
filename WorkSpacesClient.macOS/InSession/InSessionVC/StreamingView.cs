/*
 * Displays remote frames with Metal. Update sizes a pinned BGRA byte buffer, a CGImage over it and
 * a matching texture to AgentPerceivedWindowDimensions, and exposes the buffer's address as Ptr
 * for whatever writes pixels. Each Draw copies that buffer into the texture, runs the
 * compute_shader kernel to write it into the current drawable, and presents the result. The view
 * is paused and ignores setNeedsDisplay, so a frame appears only when a draw is triggered
 * explicitly. Mouse events, cursor and geometry state pass through to a StreamingEventWrapper, and
 * an FPS counter tracks drawn frames against the view's frame.
 */
using AppKit;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using Metal;
using MetalKit;
using System.Runtime.InteropServices;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.macOS.InSession.Mouse;

namespace WorkSpacesClient.macOS.InSession.InSessionVC;

[Register("StreamingView")]
public class StreamingView : MTKView, IMTKViewDelegate, IStreamingView {
    private IMTLDevice _device { get; set; }
    private IMTLCommandQueue _commandQueue { get; set; }
    private IMTLLibrary _library { get; set; }
    private IMTLComputePipelineState _computePipelineState { get; set; }

    /// <summary>
    /// Pixel backing store at 4 bytes per pixel, pinned through _handle so that Ptr stays valid
    /// until cleanUp frees it.
    /// </summary>
    byte[] _data { get; set; }
    CGDataProvider _provider { get; set; }
    CGImage _image;
    /// <summary>
    /// Copy region for ReplaceRegion; its origin stays at zero, and Draw refills its size from the
    /// texture each frame.
    /// </summary>
    MTLRegion _region;

    GCHandle _handle { get; set; }
    /// <summary>
    /// Address of the pinned _data array, or IntPtr.Zero while no buffer exists; Draw copies a full
    /// Width*Height*4 frame from it.
    /// </summary>
    public nint Ptr { get; set; }
    bool _disposed = false;

    StreamingEventWrapper _streamingEventWrapper;

    MTKTextureLoader _textureLoader;
    IMTLTexture _texture;


    // macOS Performance Counter
    FPSCounter _fpsCounter;

    /// <summary>
    /// Remote desktop size in pixels, stored in the wrapper; it sets the buffer, texture and
    /// drawable size in Update and the row stride in Draw, so Update must run after it changes.
    /// </summary>
    public System.Drawing.Rectangle AgentPerceivedWindowDimensions {
        get => _streamingEventWrapper.AgentPerceivedWindowDimensions;
        set => _streamingEventWrapper.AgentPerceivedWindowDimensions = value;
    }

    public System.Drawing.Rectangle LocalImageDimension {
        get => _streamingEventWrapper.LocalImageDimension;
        set => _streamingEventWrapper.LocalImageDimension = value;
    }

    public MouseEventHandler MouseEventHandler {
        get => _streamingEventWrapper.MouseEventHandler;
        set => _streamingEventWrapper.MouseEventHandler = value;
    }

    public OverlayView OverlayView {
        get => _streamingEventWrapper.OverlayView;
        set => _streamingEventWrapper.OverlayView = value;
    }

    public NSCursor Cursor {
        get => _streamingEventWrapper.Cursor;
        set => _streamingEventWrapper.Cursor = value;
    }

    /// <summary>
    /// Also refreshes the FPS counter's rectangle; the null check covers the frame-rect
    /// constructor, which sets Frame before Initialize creates the counter.
    /// </summary>
    public override CGRect Frame {
        get => base.Frame;
        set {
            base.Frame = value;
            if (_fpsCounter is not null) {
                _fpsCounter.FrameRect = new System.Drawing.Rectangle((int)Frame.X, (int)Frame.Y, (int)Frame.Width, (int)Frame.Height);
            }
        }
    }

    #region Constructors
    public StreamingView(ObjCRuntime.NativeHandle handle) : base(handle) {
        Initialize();
    }

    [Export("initWithCoder:")]
    public StreamingView(NSCoder coder) : base(coder) {
        Initialize();
    }

    public StreamingView(CGRect frameRect) : base(frameRect, MTLDevice.SystemDefault) {
        Frame = frameRect;
        Initialize();
    }

    /// <summary>
    /// Registers Cursor over the whole bounds, so AppKit shows it whenever the pointer is inside
    /// the view.
    /// </summary>
    public override void ResetCursorRects() {
        base.ResetCursorRects();
        AddCursorRect(Bounds, Cursor);
    }
    #endregion

    void Initialize() {
        AutoresizingMask = NSViewResizingMask.HeightSizable | NSViewResizingMask.WidthSizable;
        _streamingEventWrapper = new StreamingEventWrapper(this);

        _device = MTLDevice.SystemDefault;
        if (_device is null) {
            Log.Error("MTLDevice SystemDefault is null");
        }

        Device = _device;
        Delegate = this;
        ClearColor = new MTLClearColor(1.0, 1.0, 1.0, 1.0);
        // Left false because the compute kernel writes the drawable texture directly, which a
        // framebuffer-only texture does not allow.
        FramebufferOnly = false;
        // The drawable keeps the size that Update assigns from the remote dimensions instead of
        // following the view's bounds.
        AutoResizeDrawable = false;
        if (CurrentDrawable?.Layer is not null) {
            CurrentDrawable.Layer.MagnificationFilter = "nearest";
        }
        // With Paused set and EnableSetNeedsDisplay off, MTKView draws only when draw is called on
        // it explicitly.
        Paused = true;
        EnableSetNeedsDisplay = false;

        _commandQueue = _device.CreateCommandQueue();

        _library = _device.CreateDefaultLibrary();
        if (_library is null) {
            Log.Error("DefaultLibrary is null");
        }

        // Looked up by name in the app's default Metal library; Draw binds the frame texture at
        // index 0 and the drawable at index 1.
        IMTLFunction computeShader = _library.CreateFunction("compute_shader");

        _region = new MTLRegion();
        _region.Origin = new MTLOrigin(0, 0, 0);

        _region.Size = new MTLSize(0, 0, 0);

        _data = null;

        _provider = null;

        // A failed pipeline build throws, so construction of the view fails instead of producing a
        // view that cannot draw.
        _computePipelineState = _device.CreateComputePipelineState(computeShader, out var _error);

        if (_error is not null) {
            throw new Exception();
        }

        _textureLoader = new MTKTextureLoader(_device);

        // Setup FPS Counter
        _fpsCounter = new FPSCounter();
        // The Frame setter and DrawableSizeWillChange keep this rectangle current afterwards.
        _fpsCounter.FrameRect = new System.Drawing.Rectangle((int)Frame.X, (int)Frame.Y, (int)Frame.Width, (int)Frame.Height);
        _fpsCounter.Start();
    }

    public void DrawableSizeWillChange(MTKView view, CGSize size) {
        if (_fpsCounter is not null) {
            _fpsCounter.FrameRect = new System.Drawing.Rectangle((int)Frame.X, (int)Frame.Y, (int)Frame.Width, (int)Frame.Height);
        }
    }

    public void Draw(MTKView view) {
        // Returns without drawing until Update has created a texture, or while no drawable is
        // available.
        if (_texture == null || view == null || view.CurrentDrawable == null) {
            Log.Verbose("_texture or view or CurrentDrawable null returning......");
            return;
        }

        try {
            // The region matches the texture, which Update created at the remote dimensions, so
            // the whole frame is copied.
            _region.Size.Width = (nint)_texture.Width;
            _region.Size.Height = (nint)_texture.Height;
            _region.Size.Depth = (nint)_texture.Depth;

            // The row stride is Width*4 bytes, matching the 32-bit pixels Update allocated; a
            // 1920-pixel-wide frame copies 7680 bytes per row from Ptr.
            _texture.ReplaceRegion(_region, 0, Ptr, (nuint)(AgentPerceivedWindowDimensions.Width * 4));
            IMTLCommandBuffer commandBuffer = _commandQueue.CommandBuffer();

            IMTLTexture drawableTexture = view.CurrentDrawable.Texture;

            IMTLComputeCommandEncoder computeCommandEncoder = commandBuffer.ComputeCommandEncoder;
            computeCommandEncoder.SetComputePipelineState(_computePipelineState);
            computeCommandEncoder.SetTexture(_texture, 0);
            computeCommandEncoder.SetTexture(drawableTexture, 1);

            var threadgroupSize = new MTLSize(2, 2, 1);

            // Each 2x2 group covers four drawable pixels, so the count is the drawable size
            // halved: 1920x1080 gives 960x540 groups, and integer division leaves the last column
            // or row of an odd size without a thread.
            var threadgroupCount = new MTLSize(
                (nint)drawableTexture.Width / threadgroupSize.Width, (nint)drawableTexture.Height / threadgroupSize.Height, 1);

            computeCommandEncoder.DispatchThreadgroups(threadgroupCount, threadgroupSize);
            computeCommandEncoder.EndEncoding();

            // Presentation is queued on the command buffer so it follows the kernel; Commit
            // returns without waiting for the GPU.
            commandBuffer.PresentDrawable(view.CurrentDrawable);
            commandBuffer.Commit();

            _fpsCounter?.UpdateTicks();
        }
        catch (Exception e) {
            // Exceptions are logged and swallowed, so a failed frame is skipped and the next Draw
            // tries again.
            Log.Debug("Exception occurred while drawing to screen " + e.Message);
        }
    }

    public void Update() {
        // Once disposed, the view never allocates another pinned buffer.
        if (_disposed) {
            return;
        }

        // Releases the previous image, texture, provider and pinned buffer before the new ones are
        // allocated.
        cleanUp();

        Log.Debug($"Bounds {Bounds.Width}x{Bounds.Height} provided {AgentPerceivedWindowDimensions.Width}x{AgentPerceivedWindowDimensions.Height} local {LocalImageDimension.Width}x{LocalImageDimension.Height}");
        // The nint factor keeps 4*W*H from overflowing int; 1920x1080 needs 8,294,400 bytes.
        _data = new byte[(nint)4 * AgentPerceivedWindowDimensions.Width * AgentPerceivedWindowDimensions.Height];
        // Pinning fixes the array's address so Ptr stays valid while the garbage collector runs.
        _handle = GCHandle.Alloc(_data, GCHandleType.Pinned);
        Ptr = _handle.AddrOfPinnedObject();
        _provider = new CGDataProvider(_data);
        // 32 bits per pixel with little-endian byte order and alpha first, so each pixel sits in
        // memory as blue, green, red, alpha.
        _image = new CGImage(AgentPerceivedWindowDimensions.Width, AgentPerceivedWindowDimensions.Height, 8, 32, AgentPerceivedWindowDimensions.Width * 4, StreamingEventWrapper.ColorSpace, CGBitmapFlags.ByteOrder32Little | CGBitmapFlags.First, _provider, null, false, CGColorRenderingIntent.Default);
        DrawableSize = new CGSize(AgentPerceivedWindowDimensions.Width, AgentPerceivedWindowDimensions.Height);
        // The loader takes size and format from the image; the texture starts from the zeroed
        // buffer, and Draw overwrites it from Ptr each frame.
        _texture = _textureLoader.FromCGImage(_image, (MTKTextureLoaderOptions)null, out var _);
    }

    /// <summary>
    /// Each resource is released only if present, so a second call, from either Update or Dispose,
    /// does nothing.
    /// </summary>
    void cleanUp() {
        if (_image != null) {
            _image.Dispose();
            _image = null;
        }

        if (_texture != null) {
            // Marking the texture Empty lets Metal discard its contents before the managed wrapper
            // is disposed.
            _texture.SetPurgeableState(MTLPurgeableState.Empty);
            _texture.Dispose();
            _texture = null;
        }

        if (_provider != null) {
            _provider.Dispose();
            _provider = null;
        }

        if (_data != null) {
            _data = null;

            // Cleared before the handle is freed, so readers of Ptr see zero and not the address
            // of an unpinned array.
            Ptr = IntPtr.Zero;

            // Guarded by _data because Free on a handle that was never allocated throws
            // InvalidOperationException.
            _handle.Free();
        }
    }

    #region Events Passthrough
    /// <summary>
    /// The wrapper decides whether a click that activates the window also reaches the view.
    /// </summary>
    public override bool AcceptsFirstMouse(NSEvent theEvent)
     => _streamingEventWrapper.AcceptsFirstMouse(theEvent);

    /// <summary>
    /// Each override runs AppKit's handling first and then forwards the event to the wrapper.
    /// </summary>
    public override void RightMouseDown(NSEvent theEvent) {
        base.RightMouseDown(theEvent);
        _streamingEventWrapper.RightMouseDown(theEvent);
    }

    public override void RightMouseUp(NSEvent theEvent) {
        base.RightMouseUp(theEvent);
        _streamingEventWrapper.RightMouseUp(theEvent);
    }

    public override void OtherMouseDown(NSEvent theEvent) {
        base.OtherMouseDown(theEvent);
        _streamingEventWrapper.OtherMouseDown(theEvent);
    }

    public override void OtherMouseUp(NSEvent theEvent) {
        base.OtherMouseUp(theEvent);
        _streamingEventWrapper.OtherMouseUp(theEvent);
    }

    public override void OtherMouseDragged(NSEvent theEvent) {
        base.OtherMouseDragged(theEvent);
        // Drags with other buttons share the wrapper's MouseDragged handling with left-button
        // drags.
        _streamingEventWrapper.MouseDragged(theEvent);
    }

    public override void MouseDown(NSEvent theEvent) {
        base.MouseDown(theEvent);
        _streamingEventWrapper.MouseDown(theEvent);
    }
    public override void MouseUp(NSEvent theEvent) {
        base.MouseUp(theEvent);
        _streamingEventWrapper.MouseUp(theEvent);
    }
    public override void MouseDragged(NSEvent theEvent) {
        base.MouseDragged(theEvent);
        _streamingEventWrapper.MouseDragged(theEvent);
    }
    public override void MouseMoved(NSEvent theEvent) {
        base.MouseMoved(theEvent);
        _streamingEventWrapper.MouseMoved(theEvent);
    }
    public override void MouseEntered(NSEvent theEvent) {
        base.MouseEntered(theEvent);
        _streamingEventWrapper.MouseEntered(theEvent);
    }

    public override void ScrollWheel(NSEvent theEvent) {
        base.ScrollWheel(theEvent);
        _streamingEventWrapper.ScrollWheel(theEvent);
    }

    public override void UpdateTrackingAreas() {
        base.UpdateTrackingAreas();
        _streamingEventWrapper.UpdateTrackingAreas();
    }
    #endregion

    /// <summary>
    /// Runs once. It frees the FPS counter, the pinned buffer and the graphics resources, and the
    /// _disposed flag makes later Update calls return early.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (_disposed) {
            return;
        }
        _disposed = true;

        // Dispose FPS counter
        if (_fpsCounter is not null) {
            _fpsCounter.Dispose();
            _fpsCounter = null;
        }

        cleanUp();
        base.Dispose(disposing);
    }

    public void HideView() {
        Hidden = true;
        NeedsDisplay = true;
    }

    public void ShowView() {
        Hidden = false;
        NeedsDisplay = true;
    }
}
