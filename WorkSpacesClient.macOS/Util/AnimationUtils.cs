/*
 * Extension methods that spin an image view with a repeating Core Animation rotation and stop it
 * again; starting always resets first, which removes earlier animations so they don't stack.
 */
using AppKit;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using System;

namespace WorkSpacesClient.macOS.Util
{
    public static class AnimationUtils
    {
        public static void StartSpinningAnimation(this NSImageView imageView, NSView parentView, NSImage? image = null)
        {
            parentView.WantsLayer = true;

            //Reset the static image
            imageView.ResetToStaticImage(image);

            //Begin the spinning animation through custom Layer
            var rotationAnimation = CABasicAnimation.FromKeyPath("transform.rotation");
            rotationAnimation.SetFrom(new NSNumber(0));
            // One full turn in the negative direction every 2 seconds, repeating forever.
            rotationAnimation.SetTo(new NSNumber(-Math.PI * 2));
            rotationAnimation.Duration = 2;
            rotationAnimation.RepeatCount = float.PositiveInfinity;

            // Moving the anchor to the centre makes the rotation pivot there; the position is then
            // set to the frame's midpoint so the layer doesn't jump.
            imageView.Layer.AnchorPoint = new CGPoint(0.5, 0.5);
            var midX = imageView.Frame.GetMidX();
            var midY = imageView.Frame.GetMidY();
            imageView.Layer.Position = new CGPoint(midX, midY);

            imageView.Layer.AddAnimation(rotationAnimation, null);
        }

        public static void ResetToStaticImage(this NSImageView imageView, NSImage? image = null)
        {
            imageView.WantsLayer = true;
            if (image != null)
            {
                imageView.Image = image;
            }

            imageView.Layer.RemoveAllAnimations();
        }
    }
}
