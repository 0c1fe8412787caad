/*
 * A view that takes input and does nothing with it. It accepts first responder status and the
 * first mouse click, and overrides every mouse and key handler with an empty body. Events that
 * reach it therefore stop here instead of being passed up the responder chain by NSView's default
 * handling.
 */
using CoreGraphics;
using AppKit;
namespace WorkSpacesClient.macOS.InSession.InSessionVC
{
	public class DisableBackgroundOverlayView : NSView
	{
		public DisableBackgroundOverlayView(CGRect frame)
		{
			Frame = frame;
		}

		public override bool BecomeFirstResponder()
		{
			return base.BecomeFirstResponder();
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();
		}

		public override bool AcceptsFirstMouse(NSEvent theEvent)
		{
			// Returning true means a click on an inactive window is delivered here as well, so
			// that click is absorbed too.
			return true;
		}
		public override bool AcceptsFirstResponder()
		{
			return true;
		}

		public override void MouseDown(NSEvent theEvent)
		{
		}

		public override void MouseEntered(NSEvent theEvent)
		{
		}

		public override void MouseExited(NSEvent theEvent)
		{
		}

		public override void MouseUp(NSEvent theEvent)
		{
		}

		public override void MouseDragged(NSEvent theEvent)
		{
		}

		public override void MouseMoved(NSEvent theEvent)
		{
		}

		public override void KeyDown(NSEvent theEvent)
		{
		}

		public override void KeyUp(NSEvent theEvent)
		{
		}
	}
}
