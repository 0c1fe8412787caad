// Stand-in for Apple's MetalKit binding (.NET for macOS): only the members this project calls; the view draws nothing.
using AppKit;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using Metal;
using ObjCRuntime;

namespace MetalKit
{
    public interface IMTKViewDelegate
    {
        void Draw(MTKView view);
        void DrawableSizeWillChange(MTKView view, CGSize size);
    }

    public class MTKView : NSView
    {
        StandInDrawable _drawable;

        public MTKView(CGRect frameRect, IMTLDevice device) : base(frameRect)
        {
            Device = device;
        }

        public MTKView(NativeHandle handle) : base(handle)
        {
        }

        public MTKView(NSCoder coder) : base(coder)
        {
        }

        public IMTLDevice Device { get; set; }
        public IMTKViewDelegate Delegate { get; set; }
        public MTLClearColor ClearColor { get; set; }
        public bool FramebufferOnly { get; set; }
        public bool AutoResizeDrawable { get; set; }
        public bool Paused { get; set; }
        public bool EnableSetNeedsDisplay { get; set; }

        public CGSize DrawableSize
        {
            get => _drawable?.Size ?? default;
            set
            {
                _drawable = new StandInDrawable(value);
                Delegate?.DrawableSizeWillChange(this, value);
            }
        }

        /// <summary>
        /// Null until DrawableSize is set, then the same drawable on every call; MetalKit obtains a
        /// fresh drawable from the view's layer for each frame.
        /// </summary>
        public ICAMetalDrawable CurrentDrawable => _drawable;

        public void Draw() => Delegate?.Draw(this);

        class StandInDrawable : ICAMetalDrawable
        {
            public StandInDrawable(CGSize size)
            {
                Size = size;
                Texture = new StandInTexture((nuint)(int)size.Width, (nuint)(int)size.Height);
            }

            public CGSize Size { get; }
            public CAMetalLayer Layer { get; } = new CAMetalLayer();
            public IMTLTexture Texture { get; }
        }
    }

    public class MTKTextureLoaderOptions
    {
    }

    public class MTKTextureLoader : NSObject
    {
        public MTKTextureLoader(IMTLDevice device)
        {
        }

        public IMTLTexture FromCGImage(CGImage image, MTKTextureLoaderOptions options, out NSError error)
        {
            error = null;
            return new StandInTexture((nuint)image.Width, (nuint)image.Height);
        }
    }
}
