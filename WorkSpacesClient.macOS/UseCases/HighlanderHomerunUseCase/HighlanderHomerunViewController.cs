/*
 * Acts as the view controller for the homerun screen; the parameterless constructor loads the nib
 * named HighlanderHomerunView from the main bundle. SetHomerunConfig and SetStatus have empty
 * bodies, so the presenter's calls change nothing on screen.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.HighlanderHomerunUseCase
{
    public class HighlanderHomerunViewController : BaseViewController<IHighlanderHomerunPresenterInput>, IHighlanderHomerunPresenterOutput
    {
        public HighlanderHomerunViewController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public HighlanderHomerunViewController(NSCoder coder) : base(coder)
        {
        }

        public HighlanderHomerunViewController() : base("HighlanderHomerunView", NSBundle.MainBundle)
        {
        }


        public void SetHomerunConfig(HomerunConfig homerunConfig)
        {
        }

        public void SetStatus(string message)
        {
        }
    }
}
