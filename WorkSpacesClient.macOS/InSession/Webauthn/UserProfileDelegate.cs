/*
 * Table delegate for picking a credential. It draws each row as a borderless, read-only,
 * vertically centered text field that shows the profile string at that row's index. When the
 * selection changes, it passes the selected row index to a callback.
 */
using System;
using AppKit;
using Foundation;

namespace WorkSpacesClient.macOS.InSession.Webauthn
{
    public class UserProfileDelegate : NSTableViewDelegate
    {
        UserProfileDataSource _dataSource;
        Action<Int32> _setCredential;
        const string cellIdentifier = "id";

        public UserProfileDelegate(UserProfileDataSource ds, Action<Int32> setCredential)
        {
            _dataSource = ds;
            _setCredential = setCredential;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // It reuses a view registered under the identifier when one is available, or else
            // creates a new field. In either case a fresh CenterTextFieldCell replaces the cell on
            // every call.
            var oldCell = (NSTextField)tableView.MakeView(cellIdentifier, this);
            if (oldCell == null)
            { 
                oldCell = new NSTextField();
            }
            //set the item
            oldCell.Cell = new CenterTextFieldCell();
            oldCell.BackgroundColor = NSColor.Clear;
            oldCell.Bordered = false;
            oldCell.Selectable = false;
            oldCell.Editable = false;
            // The row index goes directly into the data source's list, so it must be below the
            // list's count.
            oldCell.StringValue = _dataSource.userProfiles[(int)row];

            return oldCell;
        }


        public override bool ShouldSelectRow(NSTableView tableView, nint row)
        {
            return true;
        }


        public override void SelectionDidChange(NSNotification notification)
        {
            var tableView = (NSTableView)notification.Object;

            if (_setCredential != null)
            {
                // NSTableView reports -1 when no row is selected, and that value is passed on
                // unchanged.
                _setCredential?.Invoke((Int32)tableView.SelectedRow);
            }
        }



    }
}
