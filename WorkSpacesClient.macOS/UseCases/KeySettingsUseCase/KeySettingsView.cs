/*
 * Backs the KeySettingsView, registered under that name so a xib can create it; both native
 * constructors call Initialize, which does nothing.
 */
using Foundation;
using System.CodeDom.Compiler;
using AppKit;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.KeySettingsUseCase
{
	[Register("KeySettingsView")]
	public class KeySettingsView : NSView
	{
		public KeySettingsView(NativeHandle handle) : base(handle)
		{
			Initialize();
		}

		[Export("initWithCoder:")]
		public KeySettingsView(NSCoder coder) : base(coder)
		{
			Initialize();
		}

		private void Initialize()
		{
		}
	}
}
