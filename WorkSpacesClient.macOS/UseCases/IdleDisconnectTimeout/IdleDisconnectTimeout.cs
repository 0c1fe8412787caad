/*
 * Backs the IdleDisconnectTimeout dialog view, registered under that name so the Objective-C
 * runtime can create it; both native constructors call Initialize, which does nothing.
 */
using System.CodeDom.Compiler;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;

namespace WorkSpacesClient.macOS.UseCases.IdleDisconnectTimeout
{
	[Register ("IdleDisconnectTimeout")]
	public partial class IdleDisconnectTimeout : BaseDialogView
	{
		public IdleDisconnectTimeout (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}
		
		[Export ("initWithCoder:")]
		public IdleDisconnectTimeout (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		private void Initialize ()
		{
		}
	}
}
