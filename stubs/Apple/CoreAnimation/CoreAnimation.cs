// Stand-in for Apple's CoreAnimation binding (.NET for macOS): only the members this project calls; layers hold what is set, nothing animates.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using Metal;

namespace CoreAnimation
{
    public class CALayer : NSObject
    {
        public CGPoint AnchorPoint { get; set; }
        public CGPoint Position { get; set; }
        public CGColor BackgroundColor { get; set; }
        public CGColor BorderColor { get; set; }
        public NFloat BorderWidth { get; set; }
        public NFloat CornerRadius { get; set; }
        public string MagnificationFilter { get; set; }

        public void AddAnimation(CAAnimation animation, string key)
        {
        }

        public void RemoveAllAnimations()
        {
        }
    }

    public class CAMetalLayer : CALayer
    {
    }

    public interface ICAMetalDrawable
    {
        CAMetalLayer Layer { get; }
        IMTLTexture Texture { get; }
    }

    public class CAAnimation : NSObject
    {
        public double Duration { get; set; }
        public float RepeatCount { get; set; }
    }

    public class CAPropertyAnimation : CAAnimation
    {
    }

    public class CABasicAnimation : CAPropertyAnimation
    {
        /// <summary>
        /// The key path is dropped, and SetFrom and SetTo below ignore their values, so an
        /// animation records nothing about the property it would change.
        /// </summary>
        public static CABasicAnimation FromKeyPath(string path) => new CABasicAnimation();

        public void SetFrom(NSObject value)
        {
        }

        public void SetTo(NSObject value)
        {
        }
    }

    public class CAMediaTimingFunction : NSObject
    {
        public static NSString EaseInEaseOut { get; } = new NSString("easeInEaseOut");

        public static CAMediaTimingFunction FromName(NSString name) => new CAMediaTimingFunction();
    }
}
