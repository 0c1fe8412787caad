/*
 * Drives the change-compute-type dialog. The presenter pushes the available types and the current
 * one through SetComputeTypeList, and the controller serves them to a table as ComputeTypeViewItem
 * cells; clicking Update passes the chosen value to Presenter.ChangeComputeType. The controller
 * becomes the table's delegate and data source in ViewWillAppear. Selection is drawn by hand with
 * border, background and a checked option button instead of the table highlight, and
 * _selectedViewItem tracks the one cell styled as selected. The row whose short name matches the
 * current type is labelled in use and selected automatically when its row view is added.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using System.Collections.Generic;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase
{
    [Register("ChangeComputeTypeViewController")]
    public partial class ChangeComputeTypeViewController : BaseViewController<IChangeComputeTypePresenterInput>, IChangeComputeTypePresenterOutput, INSTableViewDelegate, INSTableViewDataSource
    {
        /// <summary>
        /// Compared against each cell's option-button title, which is the short form, to find the
        /// row in use.
        /// </summary>
        private string _currentComputeType;
        /// <summary>
        /// MakeView looks cells up by this identifier and the result is cast to
        /// ComputeTypeViewItem, so it must match the nib.
        /// </summary>
        private readonly string TABLE_CELL_VIEW_IDENTIFIER = "ComputeTypeTableCell";
        /// <summary>
        /// Starts empty so the table reports zero rows before the presenter supplies data.
        /// </summary>
        private List<string> _computeTypeList = new List<string>();
        /// <summary>
        /// Null until the first selection; read by UpdateButtonClicked.
        /// </summary>
        private ComputeTypeViewItem _selectedViewItem;
        /// <summary>
        /// Set while cells are built; stays 0 if no row matches the current type, so row 0 is then
        /// auto-selected in DidAddRowView.
        /// </summary>
        private int _currentComputeTypeRow;

        public override string Title => LocalizedStrings.CHANGE_COMPUTE_TYPE_DIALOG_TITLE;
        public ChangeComputeTypeView View => (ChangeComputeTypeView)base.View;

        public ChangeComputeTypeViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public ChangeComputeTypeViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        public ChangeComputeTypeViewController() : base("ChangeComputeTypeView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// Closing the hosting window ends the dialog; Cancel uses the same path.
        /// </summary>
        public void CloseDialog()
        {
            View.Window.Close();
        }

        /// <summary>
        /// Reloading rebuilds cells through GetViewForItem, which recomputes the in-use row from
        /// the new current type.
        /// </summary>
        public void SetComputeTypeList(List<string> computeTypeList, string currentComputeType)
        {
            _computeTypeList = computeTypeList;
            _currentComputeType = currentComputeType;
            CurrentComputeTypeValue.StringValue = _currentComputeType;
            ComputeTypeList.ReloadData();
        }

        public void ShowErrorWithRetry(string localizedMessage)
        {
        }

        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            // Warning sheet with one Close button; the empty completion dismisses only the alert
            // and leaves the dialog open.
            var alert = new NSAlert
            {
                AlertStyle = NSAlertStyle.Warning,
                MessageText = localizedMessage,
                Icon = NSImage.ImageNamed("error")
            };
            alert.AddButton(LocalizedStrings.CLOSE_BUTTON);
            alert.BeginSheet(View.Window, () =>
            {
            });
        }

        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            CurrentComputeType.StringValue = LocalizedStrings.CURRENT_COMPUTE_TYPE;
            CurrentComputeType.TextColor = Style.DESCRIPTIVE_TEXT_COLOR_DARK_BG;
            ChangeComputeTypeMessage.Selectable = true;
            ChangeComputeTypeMessage.StringValue = LocalizedStrings.CHANGE_COMPUTE_TYPE_MESSAGE;
            CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
            UpdateButton.Title = LocalizedStrings.UPDATE_BUTTON;
            // Update stays disabled until SelectionDidChange picks a type other than the one in
            // use.
            UpdateButton.Enabled = false;
            // No built-in highlight, because SelectionDidChange shows selection through cell
            // border and background colours.
            ComputeTypeList.SelectionHighlightStyle = NSTableViewSelectionHighlightStyle.None;
            ComputeTypeList.Delegate = this;
            ComputeTypeList.DataSource = this;
        }

        public override void ViewDidLayout()
        {
            base.ViewDidLayout();
            // Layer backing must be on before the background colour can be set; reapplied on every
            // layout pass.
            View.WantsLayer = true;
            View.Layer.BackgroundColor = Style.DIALOG_BACKGROUND_COLOR.CGColor;
        }

        #region Compute type table view

        [Export("numberOfRowsInTableView:")]
        public nint GetRowCount(NSTableView tableView)
        {
            return _computeTypeList.Count;
        }

        [Export("tableView:viewForTableColumn:row:")]
        public NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            var item = (ComputeTypeViewItem)tableView.MakeView(TABLE_CELL_VIEW_IDENTIFIER, this);
            item.WantsLayer = true;
            // Every cell starts with the normal border colour; selected styling is added only in
            // SelectionDidChange.
            item.Layer.BorderWidth = Style.TABLE_CELL_BORDER_WIDTH_SELECTED;
            item.Layer.BorderColor = Style.TABLE_CELL_BORDER_COLOR_NORMAL.CGColor;
            item.Layer.CornerRadius = Style.TABLE_CELL_BORDER_RADIUS;

            item.ComputeTypeValue = _computeTypeList[(int)row];
            // The short form becomes the title, and it is this title that the in-use test below
            // compares.
            item.ComputeTypeOption.Title = Presenter.GetShortComputeType(item.ComputeTypeValue);
            item.ComputeTypeOption.ContentTintColor = Style.DESCRIPTIVE_TEXT_COLOR_DARK_BG;
            // Turns a click on the option button into a table row selection, so clicking the
            // button and clicking the row end the same way.
            item.ComputeTypeOption.Activated += (sender, e) =>
            {
                ComputeTypeList.SelectRow(ComputeTypeList.RowForView(item), false);
            };
            item.ComputeTypeDescription.StringValue = Presenter.GetComputeTypeDescription(_computeTypeList[(int)row]);
            item.ComputeTypeDescription.TextColor = Style.DESCRIPTIVE_TEXT_COLOR_DARK_BG;
            item.ComputeTypeDescription.AccessibilityTitle = item.ComputeTypeDescription.StringValue;
            // Accessibility order without the in-use label; replaced below when the label is
            // shown.
            item.AccessibilityChildren = new NSObject[] {item.ComputeTypeOption, item.ComputeTypeDescription};

            // Example: with short titles A, B, C and current type B, row 1 shows the in-use label
            // and _currentComputeTypeRow becomes 1.
            if (_currentComputeType == item.ComputeTypeOption.Title)
            {
                item.InUseLabel.StringValue = LocalizedStrings.IN_USE;
                item.InUseLabel.Hidden = false;
                item.InUseLabel.AccessibilityTitle =  LocalizedStrings.IN_USE;
                _currentComputeTypeRow = (int)row;
                item.AccessibilityChildren = new NSObject[] { item.ComputeTypeOption, item.InUseLabel, item.ComputeTypeDescription };

            }
            else
            {
                // Hidden explicitly because a reused cell may still show the label from an earlier
                // row.
                item.InUseLabel.Hidden = true;
            }
            return item;
        }

        [Export("tableView:didAddRowView:forRow:")]
        public void DidAddRowView(NSTableView tableView, NSTableRowView rowView, nint row)
        {
            // Gives the dialog its initial selection on the in-use row; Update stays disabled
            // since that type is current.
            if (row == _currentComputeTypeRow)
            {
                ComputeTypeList.SelectRow(row, false);
            }
        }

        [Export("tableViewSelectionDidChange:")]
        public void SelectionDidChange(Foundation.NSNotification notification)
        {
            // SelectedRow is -1 with no selection; the bounds check also rejects rows outside the
            // stored list.
            var row = (int)ComputeTypeList.SelectedRow;
            if (row >= 0 && row < _computeTypeList.Count)
            {
                // makeIfNecessary true yields the cell even if the row is not currently visible.
                var item = (ComputeTypeViewItem)ComputeTypeList.GetView(0, row, true);

                // Reselecting the already styled cell changes nothing.
                if (_selectedViewItem != item)
                {
                    // Returns the previous cell to the normal look so only one cell appears
                    // selected.
                    if (_selectedViewItem != null)
                    {
                        _selectedViewItem.ComputeTypeOption.State = NSCellStateValue.Off;
                        _selectedViewItem.Layer.BorderColor = Style.TABLE_CELL_BORDER_COLOR_NORMAL.CGColor;
                        _selectedViewItem.Layer.BackgroundColor = Style.TABLE_CELL_BACKGROUND_NORMAL.CGColor;
                        _selectedViewItem.ComputeTypeOption.ContentTintColor = Style.DESCRIPTIVE_TEXT_COLOR_DARK_BG;

                    }

                    item.Layer.BorderColor = Style.TABLE_CELL_BORDER_COLOR_SELECTED.CGColor;
                    item.Layer.BorderWidth = Style.TABLE_CELL_BORDER_WIDTH_SELECTED;
                    item.Layer.BackgroundColor = Style.TABLE_CELL_BACKGROUND_SELECTED.CGColor;
                    item.ComputeTypeOption.ContentTintColor = NSColor.ControlAccent;
                    item.ComputeTypeOption.State = NSCellStateValue.On;
                    // Example: in-use B, picking C enables Update; picking B again disables it.
                    UpdateButton.Enabled = _currentComputeType != item.ComputeTypeOption.Title;
                    _selectedViewItem = item;
                }
            }
        }
        #endregion
        [Export("CancelButtonClicked:")]
        void CancelButtonClicked(NSObject sender)
        {
            CloseDialog();
        }

        [Export("UpdateButtonClicked:")]
        void UpdateButtonClicked(NSObject sender)
        {
            // Update is enabled only after a selection, so _selectedViewItem is set when this
            // runs.
            Presenter.ChangeComputeType(_selectedViewItem.ComputeTypeValue);
        }
    }
}
