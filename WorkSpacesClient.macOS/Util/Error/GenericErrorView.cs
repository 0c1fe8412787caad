/*
 * Code-built error view that holds a centered, read-only message label above a rounded button.
 * Both controls are exposed read-only so callers can set the text and attach handlers. The
 * constructor sets the frame first, then creates the subviews at fixed coordinates.
 */
using System;
using AppKit;
using CoreGraphics;

namespace WorkSpacesClient.macOS.Util.Error
{
    public class GenericErrorView : NSView
    {
        private NSButton _navigateButton;
        private NSTextField _errorMessageLabel;

        public NSTextField ErrorMessageLabel { get { return _errorMessageLabel; } }

        public NSButton NavigateButton { get { return _navigateButton; } }

        public GenericErrorView(CGRect frame)
        {
            Frame = frame;
            Initialize();
        }

        public void Initialize()
        {
#pragma warning disable CS0618 // Type or member is obsolete
            // The frames use fixed positions in the default unflipped coordinate space, where y
            // grows upward. The button at y=123 therefore sits below the label at y=299.
            _navigateButton = new NSButton(new CGRect(new CGPoint(43, 123), new CGSize(265, 32)));
            _navigateButton.Bordered = true;
            _navigateButton.BezelStyle = NSBezelStyle.RoundRect;
            _navigateButton.Title = "BACK TO REGISTRATION";
            AddSubview(_navigateButton);

            // With no border, no background and editing off, the text field renders as a plain
            // label; callers replace its StringValue.
            _errorMessageLabel = new NSTextField(new CGRect(new CGPoint(47, 299), new CGSize(265, 35)));
            _errorMessageLabel.Bordered = false;
            _errorMessageLabel.DrawsBackground = false;
            _errorMessageLabel.Editable = false;
            _errorMessageLabel.Alignment = NSTextAlignment.Center;
            _errorMessageLabel.StringValue = "HELLO";
            AddSubview(_errorMessageLabel);
#pragma warning restore CS0618 // Type or member is obsolete
        }
    }
}
