/*
 * Root view type of the registration screen, registered with the Objective-C runtime as
 * RegistrationView. RegistrationViewController casts its View to this class. Both native
 * constructors, the handle one and the nib-decoding one, route through Initialize.
 */
using AppKit;
using Foundation;
using System.Collections.Generic;
using System.Linq;
using WorkSpacesClient.Common.Constants;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;
using Constant = WorkSpacesClient.macOS.UI.Constant.Style;

namespace WorkSpacesClient.macOS;


[Register ("RegistrationView")]
public class RegistrationView : NSView
{
	#region Public Methods
	public void SetSavedRegistrationList(IEnumerable<RegistrationPersistenceDto> cachedRegistrationCodes) {
	}
	#endregion

	#region Constructors

	// Called when created from unmanaged code	
	public RegistrationView (ObjCRuntime.NativeHandle handle) : base (handle)
	{
        Initialize ();
	}

	// Called when created directly from a XIB file
	[Export ("initWithCoder:")]
	public RegistrationView (NSCoder coder) : base (coder)
	{
		Initialize ();
	}
	
    // Shared initialization code
    void Initialize ()
    {
        
    }
	#endregion

	void ReleaseDesignerOutlets ()
	{
	}
}
