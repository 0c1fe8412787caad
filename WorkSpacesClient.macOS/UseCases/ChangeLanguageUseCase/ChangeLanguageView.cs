/*
 * Registers ChangeLanguageView under the Objective-C name ChangeLanguage as a BaseDialogView
 * subclass so nibs can create it; Initialize is an empty hook.
 */
using Foundation;
using ObjCRuntime;

using AppKit;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.ChangeLanguageUseCase
{
	[Register ("ChangeLanguage")]
	public class ChangeLanguageView : BaseDialogView
    {
		public ChangeLanguageView (NativeHandle handle) : base(handle)
		{
			Initialize ();
		}

    	[Export ("initWithCoder:")]
    	public ChangeLanguageView (NSCoder coder) : base (coder)
    	{
    		Initialize ();
    	}

		void Initialize ()
		{
        }
	}
}
