/*
 * Reads the active keyboard input source from the macOS HIToolbox preferences, turns it into a
 * localized name and pushes it to the keyboard adapter, remembering the last layout the adapter
 * accepted.
 */
namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter
{
  using AppKit;

  using Foundation;

  using WorkSpacesClient.Common.Protocol.ProtocolAdapter;

  public class KeyLayoutSyncAdapter : IKeyLayoutSyncAdapter
  {
    private readonly NSUserDefaults _defaults;

    private string _currentKeyboardLayout = "";

    // Default to English until we hear otherwise
    private const string _enUsLocaleId = "com.apple.keylayout.US";

    private readonly NSString _layoutIdKey = new NSString("AppleCurrentKeyboardLayoutInputSourceID");

    public KeyLayoutSyncAdapter()
    {
      // "com.apple.HIToolbox" key is used on mac for language & keyboard settings
      _defaults = new NSUserDefaults("com.apple.HIToolbox", NSUserDefaultsType.SuiteName);
    }

    public void SendLayout(IKeyboardEventProtocolAdapter keyboardAdapter, bool force)
    {
      var layoutStr = GetSystemLayout();

      // Returns early when the layout matches the last accepted one and force is false; a layout
      // the adapter rejects is not remembered, so the next call tries it again.
      if (layoutStr == _currentKeyboardLayout && !force || !keyboardAdapter.SetKeyboardLanguage(layoutStr))
      {
        return;
      }

      _currentKeyboardLayout = layoutStr;
    }

    private string GetSystemLayout()
    {
      var layoutId = _defaults.StringForKey(_layoutIdKey);

      if (layoutId == null)
      {
        layoutId = _enUsLocaleId;
      }

      return NSTextInputContext.LocalizedNameForInputSource(layoutId);
    }
  }
}
