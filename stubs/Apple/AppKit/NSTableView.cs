// Stand-in for Apple's AppKit binding (.NET for macOS): only the members this project calls; rows come from the data source and delegate by selector.
using System.Runtime.InteropServices;
using CoreGraphics;
using Foundation;
using ObjCRuntime;

namespace AppKit
{
    public interface INSTableViewDataSource
    {
    }

    public interface INSTableViewDelegate
    {
    }

    public class NSTableViewDataSource : NSObject, INSTableViewDataSource
    {
        [Export("numberOfRowsInTableView:")]
        public virtual nint GetRowCount(NSTableView tableView) => 0;
    }

    public class NSTableViewDelegate : NSObject, INSTableViewDelegate
    {
        [Export("tableView:viewForTableColumn:row:")]
        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;

        [Export("tableView:shouldSelectRow:")]
        public virtual bool ShouldSelectRow(NSTableView tableView, nint row) => true;

        [Export("tableViewSelectionDidChange:")]
        public virtual void SelectionDidChange(NSNotification notification)
        {
        }
    }

    public class NSTableColumn : NSObject
    {
    }

    public class NSTableHeaderView : NSView
    {
        protected internal NSTableHeaderView(NativeHandle handle) : base(handle)
        {
        }
    }

    public class NSTableRowView : NSView
    {
    }

    public class NSTableCellView : NSView
    {
        public NSTableCellView()
        {
        }

        protected internal NSTableCellView(NativeHandle handle) : base(handle)
        {
        }

        public NSTableCellView(NSCoder coder) : base(coder)
        {
        }
    }

    public class NSTableView : NSControl
    {
        readonly List<NSTableColumn> _columns = new List<NSTableColumn>();
        NSObject _dataSource, _delegate;
        NSView[] _rows;

        public NSTableView(CGRect frameRect) : base(frameRect)
        {
        }

        protected internal NSTableView(NativeHandle handle) : base(handle)
        {
        }

        // NSObject rather than the protocol: controllers hand themselves in with [Export]ed methods only.
        public NSObject DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                _rows = null;
            }
        }

        public NSObject Delegate
        {
            get => _delegate;
            set
            {
                _delegate = value;
                _rows = null;
            }
        }

        public NSTableViewGridStyle GridStyleMask { get; set; }
        public NSTableHeaderView HeaderView { get; set; }
        public NFloat RowHeight { get; set; }
        public NSTableViewSelectionHighlightStyle SelectionHighlightStyle { get; set; }
        public nint SelectedRow { get; private set; } = -1;

        internal NSView[] Rows
        {
            get
            {
                if (_rows == null)
                {
                    LoadRows();
                }
                return _rows;
            }
        }

        internal override string ConsoleValue => $"{Rows.Length} rows";

        public void AddColumn(NSTableColumn tableColumn) => _columns.Add(tableColumn);

        /// <summary>
        /// The owner is ignored and a new cell is made from its prototype on every call. AppKit's
        /// makeViewWithIdentifier:owner: can hand back a reused view and connects the nib to the
        /// owner.
        /// </summary>
        public NSView MakeView(string identifier, NSObject owner) => Nib.MakeCell(identifier);

        /// <summary>
        /// The column is ignored: each row has one view, made for the first column.
        /// </summary>
        public NSView GetView(nint column, nint row, bool makeIfNecessary)
        {
            var rows = makeIfNecessary ? Rows : _rows;
            return rows != null && row >= 0 && row < rows.Length ? rows[row] : null;
        }

        public void ReloadData() => LoadRows();

        // rowForView: the row whose view is the view or holds it, -1 for a view of no row.
        public nint RowForView(NSView view)
        {
            for (var inner = view; inner != null && _rows != null; inner = inner.Superview)
            {
                var row = Array.IndexOf(_rows, inner);
                if (row >= 0)
                {
                    return row;
                }
            }
            return -1;
        }

        /// <summary>
        /// byExtendingSelection is ignored, so at most one row is ever selected. AppKit adds to the
        /// selection when asked to extend it and multiple selection is allowed.
        /// </summary>
        public void SelectRow(nint row, bool byExtendingSelection)
        {
            if (row != SelectedRow)
            {
                SelectedRow = row;
                Selectors.Send(_delegate, "tableViewSelectionDidChange:", NSNotification.FromName("NSTableViewSelectionDidChangeNotification", this));
            }
        }

        public void DeselectAll(NSObject sender) => SelectRow(-1, false);

        // A click on a row: the delegate may refuse it.
        internal void UserSelectRow(nint row)
        {
            if (Selectors.Send(_delegate, "selectionShouldChangeInTableView:", this) is false ||
                Selectors.Send(_delegate, "tableView:shouldSelectRow:", this, row) is false)
            {
                return;
            }
            SelectRow(row, false);
        }

        /// <summary>
        /// Every row's view is made at once, where AppKit asks the delegate only for the rows it
        /// shows. A selection past the new last row is dropped here.
        /// </summary>
        void LoadRows()
        {
            var count = (int)(Selectors.Send(_dataSource, "numberOfRowsInTableView:", this) as nint? ?? 0);
            var column = _columns.FirstOrDefault() ?? new NSTableColumn();
            _rows = new NSView[count];
            for (var row = 0; row < count; row++)
            {
                _rows[row] = Selectors.Send(_delegate, "tableView:viewForTableColumn:row:", this, column, (nint)row) as NSView;
                Selectors.Send(_delegate, "tableView:didAddRowView:forRow:", this, new NSTableRowView(), (nint)row);
            }
            if (SelectedRow >= count)
            {
                SelectedRow = -1;
            }
        }
    }
}
