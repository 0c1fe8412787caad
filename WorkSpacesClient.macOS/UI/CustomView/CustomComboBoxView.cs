/*
 * An NSComboBox subclass that can be built from a nib or in code, and that sends key equivalents
 * through the shared PerformKeyEquivalent extension.
 */
using AppKit;
using Foundation;

namespace WorkSpacesClient.macOS.UI.CustomView;

[Register("CustomComboBoxView")]
public class CustomComboBoxView : NSComboBox
{
    public CustomComboBoxView(ObjCRuntime.NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    public CustomComboBoxView()
    {
    }

    [Export("initWithCoder:")]
    public CustomComboBoxView(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    private void Initialize()
    {
    }

    /// <summary>
    /// The base handler is passed as a delegate, so the stock NSComboBox handling stays reachable.
    /// </summary>
    public override bool PerformKeyEquivalent(NSEvent theEvent)
    {
        return this.PerformKeyEquivalent(theEvent, base.PerformKeyEquivalent);
    }
}
