/*
 * Table cell view for the registration-management list, registered by name so a nib can create it.
 * Its Alias, InUse and RegionCode text fields are connected as outlets when the cell is loaded.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace WorkSpacesClient.macOS.UseCases.RegistrationManagementUseCase
{
    [Register("RegistrationManagementTableCellView")]
    public class RegistrationManagementTableCellView : NSTableCellView
    {
        [Outlet]
        public NSTextField Alias { get; set; }
        [Outlet]
        public NSTextField InUse { get; set; }
        [Outlet]
        public NSTextField RegionCode { get; set; }

        public RegistrationManagementTableCellView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RegistrationManagementTableCellView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Creates the cell in code without loading a nib, so nothing connects the outlets and
        /// Initialize is not called.
        /// </summary>
        public RegistrationManagementTableCellView()
        {
        }

        void Initialize()
        {
        }
    }
}
