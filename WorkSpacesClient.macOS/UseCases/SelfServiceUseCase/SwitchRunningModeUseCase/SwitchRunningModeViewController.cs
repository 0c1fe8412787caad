/*
 * Runs the dialog for choosing a running mode, acting as its own table delegate and data source.
 * The presenter supplies the mode names and the current mode through SetRunningModeList, which
 * reloads the table and selects a row. Each row is a RunningModeCellView with a radio button, a
 * description and an in-use label. Selecting a row, either by clicking it or its radio button,
 * restyles the new and previous cells and records the chosen mode. Switch is enabled only when the
 * chosen mode differs from the current one. Switch hands the chosen mode to the presenter, and
 * Cancel closes the window.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Extensions;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.CommonGateways.WsBroker.PerformResourceAction;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI.Constant;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;

[Register("SwitchRunningModeViewController")]
public class SwitchRunningModeViewController : BaseViewController<ISwitchRunningModePresenterInput>,
    ISwitchRunningModePresenterOutput, INSTableViewDelegate, INSTableViewDataSource
{
    /// <summary>
    /// The mode now in effect. Its row shows the in-use label, and choosing it disables Switch.
    /// </summary>
    private RunningMode _currentRunningMode;
    /// <summary>
    /// Holds enum member names as strings, which are parsed back with Enum.Parse when rows are
    /// drawn. The list starts empty, so the table has no rows until SetRunningModeList runs.
    /// </summary>
    private List<string> _runningModeList = new();
    /// <summary>
    /// The mode sent to the presenter by Switch. It holds the enum's default value until a row is
    /// selected.
    /// </summary>
    private RunningMode _selectedRunningMode;
    /// <summary>
    /// The cell currently styled as selected, kept so its styling can be undone when another row is
    /// chosen.
    /// </summary>
    private RunningModeCellView _selectedCellView;

    /// <summary>
    /// Must match the cell view's identifier in the nib so that MakeView can find the cell.
    /// </summary>
    private readonly string TABLE_CELL_VIEW_IDENTIFIER = "RunningModeTableCell";

    public SwitchRunningModeViewController(NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public SwitchRunningModeViewController(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    public SwitchRunningModeViewController()
        : base("SwitchRunningModeView", NSBundle.MainBundle)
    {
        Initialize();
    }

    private void Initialize()
    {
    }

    public override string Title => LocalizedStrings.SWITCH_RUNNING_MODE_DIALOG_TITLE;

    /// <summary>
    /// No retry is offered; this shows the same warning alert as ShowErrorWithoutRetry.
    /// </summary>
    public void ShowErrorWithRetry(string localizedMessage)
    {
        ShowErrorWithoutRetry(localizedMessage);
    }

    public void ShowErrorWithoutRetry(string localizedMessage)
    {
        var alert = new NSAlert
        {
            AlertStyle = NSAlertStyle.Warning,
            MessageText = localizedMessage,
            Icon = NSImage.ImageNamed("error")
        };

        alert.AddButton(	LocalizedStrings.OK_BUTTON);

        alert.BeginSheet(View.Window, () => { });
    }

    public override void ViewDidLayout()
    {
        base.ViewDidLayout();
        View.WantsLayer = true;
        View.Layer.BackgroundColor = Style.DIALOG_BACKGROUND_COLOR.CGColor;
    }

    public override void ViewWillAppear()
    {
        base.ViewWillAppear();

        this.SelectRunningModeLabel.StringValue = LocalizedStrings.SELECT_RUNNING_MODE;
        // Makes the explanatory message selectable so its text can be copied.
        this.SwitchRunningModeMessage.Selectable = true;
        this.SwitchRunningModeMessage.StringValue = LocalizedStrings.SWITCH_RUNNING_MODE_MESSAGE;
        // The table's own highlight is turned off. Selection is shown instead by the border,
        // background and radio styling that SelectionDidChange applies.
        RunningModeList.SelectionHighlightStyle = NSTableViewSelectionHighlightStyle.None;
        RunningModeList.Delegate = this;
        RunningModeList.DataSource = this;
        SwitchButton.Title = LocalizedStrings.SWITCH_BUTTON;
        CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;

        this.RunningModeList.AccessibilityTitle = LocalizedStrings.SELECT_RUNNING_MODE;
    }

    /// <summary>
    /// Follows the list passed to SetRunningModeList, so the count is zero before that call.
    /// </summary>
    [Export("numberOfRowsInTableView:")]
    public nint GetRowCount(NSTableView tableView)
    {
        return _runningModeList.Count;
    }

    [Export("tableView:viewForTableColumn:row:")]
    public NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
    {
        var view = tableView.MakeView(TABLE_CELL_VIEW_IDENTIFIER, this) as RunningModeCellView;
        view.WantsLayer = true;
        // Every cell starts with the normal border color, and SelectionDidChange switches the
        // chosen cell to the selected color.
        view.Layer.BorderWidth = Style.TABLE_CELL_BORDER_WIDTH_SELECTED;
        view.Layer.BorderColor = Style.TABLE_CELL_BORDER_COLOR_NORMAL.CGColor;
        view.Layer.CornerRadius = Style.TABLE_CELL_BORDER_RADIUS;
        // Each list entry must be a RunningMode member name, because Enum.Parse throws on any
        // other text.
        var runningMode = (RunningMode)Enum.Parse(typeof(RunningMode), _runningModeList[(int)row]);
        // SelectionDidChange reads this title back with GetValueFromDescriptionWithDefault to work
        // out which mode was chosen.
        view.RunningModeRadioButton.Title = runningMode.GetDescriptionFromEnumValue();

        // Clicking the radio button selects its row in the table, which raises the
        // selection-change callback and applies the selection styling.
        view.RunningModeRadioButton.Activated += (sender, e) =>
        {
            RunningModeList.SelectRow(RunningModeList.RowForView(view), false);
        };

        // VoiceOver reads the radio button first and then the description; the in-use branch below
        // replaces this order.
        view.AccessibilityChildren = new NSObject[]
        {
            view.RunningModeRadioButton,
            view.RunningModeDescription
        };

        // Only AlwaysOn and AutoStop get a description text from this switch.
        switch (runningMode)
        {
            case RunningMode.AlwaysOn:
                view.RunningModeDescription.StringValue = LocalizedStrings.RUNNING_MODE_ALWAYS_ON_DESCRIPTION;
                break;
            case RunningMode.AutoStop:
                view.RunningModeDescription.StringValue = LocalizedStrings.RUNNING_MODE_AUTO_STOP_DESCRIPTION;
                break;
        }

        // Example: for row 0 of a two-item list, the label ends in "1 of 2", because rows are
        // counted from one.
        view.AccessibilityLabel = view.RunningModeRadioButton.AccessibilityLabel + ", " +
                                view.RunningModeDescription.StringValue + " " +
                                (row+1) + " of " + _runningModeList.Count;

        // The current mode's row also shows and announces the in-use label, placed between the
        // title and the description in both the children order and the label.
        if (runningMode == _currentRunningMode)
        {
            view.InUseLabel.StringValue = LocalizedStrings.IN_USE;
            view.InUseLabel.Hidden = false;
            view.AccessibilityChildren = new NSObject[]
            {
                view.RunningModeRadioButton,
                view.InUseLabel,
                view.RunningModeDescription
            };
            view.AccessibilityLabel = view.RunningModeRadioButton.AccessibilityLabel + ", " +
                                    view.InUseLabel.StringValue + ", " +
                                    view.RunningModeDescription.StringValue + ". "
                                    + (row+1) + " of " + _runningModeList.Count;
        }
        else
        {
            // Cells come from MakeView and can be reused, so the label is hidden explicitly for
            // rows that are not the current mode.
            view.InUseLabel.Hidden = true;
        }
        
        view.RunningModeDescription.TextColor = Style.DESCRIPTIVE_TEXT_COLOR;
        return view;
    }

    [Export("tableViewSelectionDidChange:")]
    public void SelectionDidChange(NSNotification notification)
    {
        // Looks up the cell in column 0 at the selected row, creating it if needed. If no
        // RunningModeCellView comes back, the handler returns without changes.
        int clickedRow = (int)RunningModeList.SelectedRow;
        var selectedView = RunningModeList.GetView(0, clickedRow, true) as RunningModeCellView;
        if (selectedView == null)
        {
            return;
        }

        // Selecting the same cell again changes nothing. Otherwise the previous cell's radio
        // state, border, background and tint go back to normal before the new cell is styled.
        if (_selectedCellView != selectedView)
        {
            if (_selectedCellView != null)
            {
                _selectedCellView.RunningModeRadioButton.State = NSCellStateValue.Off;
                _selectedCellView.Layer.BorderColor = Style.TABLE_CELL_BORDER_COLOR_NORMAL.CGColor;
                _selectedCellView.Layer.BackgroundColor = Style.TABLE_CELL_BACKGROUND_NORMAL.CGColor;
                _selectedCellView.RunningModeRadioButton.ContentTintColor = Style.DESCRIPTIVE_TEXT_COLOR_DARK_BG;
            }

            selectedView.Layer.BorderColor = Style.TABLE_CELL_BORDER_COLOR_SELECTED.CGColor;
            selectedView.Layer.BorderWidth = Style.TABLE_CELL_BORDER_WIDTH_SELECTED;
            selectedView.Layer.BackgroundColor = Style.TABLE_CELL_BACKGROUND_SELECTED.CGColor;
            selectedView.RunningModeRadioButton.State = NSCellStateValue.On;
            selectedView.RunningModeRadioButton.ContentTintColor = NSColor.ControlAccent;

            _selectedRunningMode =
                selectedView.RunningModeRadioButton.Title.GetValueFromDescriptionWithDefault<RunningMode>();
            // Example: with AutoStop current, choosing the AlwaysOn row enables Switch, and going
            // back to the AutoStop row disables it again.
            this.SwitchButton.Enabled = _currentRunningMode != _selectedRunningMode;
            _selectedCellView = selectedView;
        }
    }

    /// <summary>
    /// Reloading first makes the table rebuild its rows from the new list before any row is
    /// selected.
    /// </summary>
    public void SetRunningModeList(List<string> runningModeList, RunningMode currentRunningMode)
    {
        _runningModeList = runningModeList;
        _currentRunningMode = currentRunningMode;
        RunningModeList.ReloadData();

        // Selects the row whose name matches the current mode; FindIndex returns -1 when no name
        // matches.
        RunningModeList.SelectRow(_runningModeList.FindIndex(x => x == _currentRunningMode.ToString()), false);
        // This second call uses the current mode's numeric enum value as a row index. Because
        // byExtendingSelection is false, it replaces the selection made just above.
        RunningModeList.SelectRow((int)_currentRunningMode, false);
    }

    public void CloseDialog()
    {
        View.Window.Close();
    }

    public new SwitchRunningModeView View => (SwitchRunningModeView)base.View;

    [Outlet] private NSTableView RunningModeList { get; set; }
    [Outlet] private NSTextField SelectRunningModeLabel { get; set; }
    [Outlet] private NSButton SwitchButton { get; set; }
    [Outlet] private NSButton CancelButton { get; set; }
    [Outlet] private NSTextField SwitchRunningModeMessage { get; set; }

    [Action("CancelButtonClicked:")]
    private void CancelButtonClicked(NSObject sender)
    {
        CloseDialog();
    }

    [Action("SwitchButtonClicked:")]
    private void SwitchButtonClicked(NSObject sender)
    {
        // Sends the mode recorded by SelectionDidChange, which disables this button whenever that
        // mode equals the current one.
        Presenter.SwitchRunningMode(_selectedRunningMode);
    }

    /// <summary>
    /// Disposes each connected outlet and sets it to null, skipping outlets that are already null.
    /// </summary>
    private void ReleaseDesignerOutlets()
    {
        if (RunningModeList != null)
        {
            RunningModeList.Dispose();
            RunningModeList = null;
        }

        if (SelectRunningModeLabel != null)
        {
            SelectRunningModeLabel.Dispose();
            SelectRunningModeLabel = null;
        }

        if (SwitchButton != null)
        {
            SwitchButton.Dispose();
            SwitchButton = null;
        }

        if (SwitchRunningModeMessage != null)
        {
            SwitchRunningModeMessage.Dispose();
            SwitchRunningModeMessage = null;
        }

        if (CancelButton != null)
        {
            CancelButton.Dispose();
            CancelButton = null;
        }
    }
}
