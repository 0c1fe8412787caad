/*
 * Text field cell that centers its text vertically by drawing it in a band 22 points high in the
 * middle of the bounds.
 */
using System;
using AppKit;
using CoreGraphics;
namespace WorkSpacesClient.macOS.InSession.Webauthn
{
    public class CenterTextFieldCell: NSTextFieldCell
    {
		private nfloat textSize = 22;
		public override CGRect DrawingRectForBounds(CGRect cgRect)
        {
			// For a row 40 points tall, y = (40 - 22) / 2 = 9, and the full width is kept.
			var newRect = new CGRect(0, (cgRect.Size.Height - textSize) / 2, cgRect.Size.Width, textSize);
			return base.DrawingRectForBounds(newRect);
        }
    }
}
