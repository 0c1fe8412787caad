/*
 * Spins an image view's layer in place as a busy indicator and can put it back to a still image.
 * StartSpinningAnimation calls ResetToStaticImage first, so any earlier animation is cleared and
 * an optional new image is set before the rotation is added. Both methods share the _spinning
 * flag.
 */
using System;

using Foundation;
using AppKit;
using CoreGraphics;
using CoreAnimation;

namespace WorkSpacesClient.macOS.UI.CustomView
{
    [Register("CustomAnimationView")]
    public class CustomAnimationView : NSView
    {
        [Outlet]
        public NSImageView StatusIcon { get; set; }

        /// <summary>
        /// Stays true from a start until the next ResetToStaticImage; while it is set, start calls
        /// return at once and ignore any image passed.
        /// </summary>
        public bool _spinning;

        public CustomAnimationView(ObjCRuntime.NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        public CustomAnimationView()
        {
        }

        [Export("initWithCoder:")]
        public CustomAnimationView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        void Initialize()
        {
            WantsLayer = true;

        }

        public void StartSpinningAnimation(NSImage image = null)
        {
            if (_spinning)
            {
                return;
            }
            ResetToStaticImage(image);
            _spinning = true;

            // Turns from 0 to -2π radians over 2 seconds and repeats without end, so the icon
            // makes one full turn every 2 seconds until it is reset.
            var animation = CABasicAnimation.FromKeyPath("transform.rotation");
            animation.SetFrom(new NSNumber(0d));
            animation.SetTo(new NSNumber(-Math.PI * 2));
            animation.Duration = 2.0;
            animation.RepeatCount = float.PositiveInfinity;

            // A centred anchor makes the icon pivot on its middle. Moving the anchor shifts the
            // layer, so its position is set back to the frame's midpoint.
            StatusIcon.Layer.AnchorPoint = new CGPoint(0.5, 0.5);
            var midX = StatusIcon.Frame.GetMidX();
            var midY = StatusIcon.Frame.GetMidY();
            StatusIcon.Layer.Position = new CGPoint(midX, midY);

            StatusIcon.Layer.AddAnimation(animation, null);
        }

        public void ResetToStaticImage(NSImage image = null)
        {
            StatusIcon.WantsLayer = true;
            if (image != null)
            {
                StatusIcon.Image = image;
            }
            StatusIcon.Layer.RemoveAllAnimations();
            _spinning = false;
        }
    }
}
