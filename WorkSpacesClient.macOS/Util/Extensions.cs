/*
 * Extension methods that outline a text field with a colored border when its input is invalid and
 * drop the outline again.
 */
using AppKit;
using CoreGraphics;
using System;

namespace WorkSpacesClient.macOS.Util
{
    public static class Extensions
    {
        internal static nfloat MaxColor = 255;
        /// <summary>
        /// Each byte component is divided by 255 to fit CGColor's 0 to 1 range; 255/255 would give
        /// 1.
        /// </summary>
        internal static CGColor InvalidBorderColor = new CGColor(209f / MaxColor, 50f / MaxColor, 18f / MaxColor);

        public static void MarkInvalid(this NSTextField input)
        {
            input.WantsLayer = true;
            input.Layer.BorderColor = InvalidBorderColor;
            input.Layer.BorderWidth = 2;
            input.Layer.CornerRadius = 2;
        }

        public static void MarkValid(this NSTextField input)
        {
            // Clears the border set by MarkInvalid by turning off layer backing.
            input.WantsLayer = false;
        }
    }
}
