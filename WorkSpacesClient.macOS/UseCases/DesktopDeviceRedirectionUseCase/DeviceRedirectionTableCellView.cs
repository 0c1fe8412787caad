/*
 * Represents one device row: an icon, the device name and a combo box for choosing local or
 * remote. The cell is the delegate of its own combo box. On each selection change it stores the
 * new index and tells the owning controller, reached through a weak reference, whether the device
 * at its row should be redirected.
 */
using System;
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase;

namespace WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase
{
    [Register("DeviceRedirectionTableCellView")]
    public class DeviceRedirectionTableCellView : NSTableCellView, INSComboBoxDelegate, INSTextFieldDelegate
    {
        private int SelectedIndex { get; set; }

        /// <summary>
        /// Row index in the controller's device list; it is -1 after Initialize until the
        /// controller assigns it.
        /// </summary>
        public int Index { get; set; }

        public WeakReference Delegate { get; set; }

        public DeviceRedirectionTableCellView(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public DeviceRedirectionTableCellView(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public DeviceRedirectionTableCellView()
        {
        }

        void Initialize()
        {
            SelectedIndex = 0;

            Index = -1;

            Delegate = null;
        }

        public int GetComboBoxSelectionIndex()
        {
            return SelectedIndex;
        }

        [Export("comboBoxSelectionDidChange:")]
        public void SelectionChanged(NSNotification notification)
        {
            var comboBox = (NSComboBox)notification.Object;

            // The combo box's index is cached so GetComboBoxSelectionIndex can return it later.
            SelectedIndex = (int)comboBox.SelectedIndex;

            if(Delegate != null)
            {
                // The weak reference's target is cast to the controller type, so this cell works
                // only with a DesktopDeviceRedirectionViewController as its owner.
                var viewController = (DesktopDeviceRedirectionViewController)Delegate.Target;

                var enabled = false;

                // Index 1 is the remote option, which the controller adds second; any other index,
                // including 0 for local, reports false.
                if (SelectedIndex == 1)
                {
                    enabled = true;
                }

                viewController.DeviceRedirectionChanged(Index, enabled);
            }
        }

        public override void ViewWillDraw()
        {
            base.ViewWillDraw();

            // Both the image view and its cell are hidden from accessibility before each draw, so
            // VoiceOver skips the icon.
            DeviceImageView.Cell.AccessibilityElement = false;
            DeviceImageView.AccessibilityElement = false;

        }

        [Outlet]
        public NSImageView DeviceImageView { get; private set; }

        [Outlet]
        public NSTextField DeviceNameLabel { get; private set; }

        [Outlet]
        public NSComboBox DeviceRedirectionComboBox { get; private set; }

        void ReleaseDesignerOutlets()
        {
            if (DeviceImageView != null)
            {
                DeviceImageView.Dispose();
                DeviceImageView = null;
            }
            if (DeviceNameLabel != null)
            {
                DeviceNameLabel.Dispose();
                DeviceNameLabel = null;
            }
            if (DeviceRedirectionComboBox != null)
            {
                DeviceRedirectionComboBox.Dispose();
                DeviceRedirectionComboBox = null;
            }
        }
    }
}
