/*
 * Runs a macOS dialog that lists saved registrations in a table and shows, edits and removes the
 * properties of the selected one in a right-hand panel. ViewWillAppear loads the list from the
 * presenter into _cachedRegistrationCodes, which then backs the table rows and the lookups made by
 * Save and Remove. The presenter calls back through PopulateRegistrationList,
 * PopulateSaveRegistration and ClearRegistrationData to replace or empty that cache. Selecting a
 * row fills the panel, and edits to the description or checkbox enable Save; Save and Remove write
 * back through the presenter and then post VoiceOver announcements. Row 0 is treated as the
 * current registration: it alone shows the in-use label and cannot be removed.
 */
using Foundation;
using AppKit;
using System;
using System.Collections.Generic;
using System.Linq;
using CoreFoundation;
using ObjCRuntime;

using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase;
using WorkSpacesClient.macOS.UI.Constant;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SettingUseCase.SettingPersistenceUseCase;

namespace WorkSpacesClient.macOS.UseCases.RegistrationManagementUseCase
{
    /// <summary>
    /// Exposes the class to the Objective-C runtime under this name, so the interface file and the
    /// runtime can create and connect it.
    /// </summary>
    [Register("RegistrationManagementViewController")]
    public class RegistrationManagementViewController : BaseViewController<IRegistrationManagementPersenterInput>, IRegistrationManagementPresenterOutput
    {
        public override string Title => LocalizedStrings.REGISTRATION_MANAGEMENT_DIALOG_TITLE;

        /// <summary>
        /// Rows map to this list by index, and entry 0 is handled as the current session's
        /// registration. Save and Remove find entries by the code shown in the RegistrationCode
        /// field.
        /// </summary>
        private List<RegistrationPersistenceDto> _cachedRegistrationCodes;
        /// <summary>
        /// Ordered list that is copied into the parent box's AccessibilityChildren whenever it
        /// changes. It starts as title then properties box; index 1 is where the table scroll view
        /// is inserted and later removed.
        /// </summary>
        private List<NSObject> _currentAccChildren;

        /// <summary>
        /// Must match the cell view identifier in the interface, or MakeView returns null and a
        /// fresh cell is built instead.
        /// </summary>
        private readonly string TABLE_CELL_VIEW_IDENTIFIER = "RegistrationManagementCell";
        private readonly string SAVE_REGISTRATION_CHECK_BOX_IDENTIFIER = "SaveRegistrationCheckBox";
        /// <summary>
        /// Maximum number of characters kept in the description field, enforced on every text
        /// change.
        /// </summary>
        private readonly int DESCRIPTION_LIMIT = 20;
        /// <summary>
        /// Image name passed to NSImage.ImageNamed for the warning alerts.
        /// </summary>
        private readonly string PATH_TO_WARNING_ICON = "Warning.pdf";
        /// <summary>
        /// 500,000,000 nanoseconds, a half-second wait before the removal announcement is posted.
        /// </summary>
        private readonly long REMOVE_ANNOUNCEMENT_DELAY_NS = 500000000;

        /// <summary>
        /// Used when the runtime wraps an existing native instance.
        /// </summary>
        public RegistrationManagementViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        [Export("initWithCoder:")]
        public RegistrationManagementViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the RegistrationManagementView interface from the main bundle.
        /// </summary>
        public RegistrationManagementViewController() : base("RegistrationManagementView", NSBundle.MainBundle)
        {
            Initialize();
        }

        void Initialize()
        {
        }

        /// <summary>
        /// The await comes before the delegate and data source are pointed at this controller, so
        /// the cache is filled by the time these handlers answer table queries. Because the method
        /// is async void, the remaining setup runs only after the list has arrived.
        /// </summary>
        public override async void ViewWillAppear()
        {
            base.ViewWillAppear();

            // Cache the registration
            _cachedRegistrationCodes = (await Presenter.GetRegistrationsList()).ToList();
            // Save stays off until Changed or PerformClicked reports an edit.
            SaveButton.Enabled = false;

            // Set Save Registration Check Box
            SaveRegistrationCheckBox.Identifier = SAVE_REGISTRATION_CHECK_BOX_IDENTIFIER;

            // Initially, there will be no properties of registration selected
            RegistrationPropertiesView.WantsLayer = true;
            // The panel is blanked until a row is selected; this needs the layer enabled on the
            // line above.
            SetRightSideViewVisbility(false);

            // Set color for line below table header
            RegistrationTableSpiltLine.FillColor = Style.DISABLED_NORMAL_BUTTON_FONT_COLOR;

            // Set delegates
            DescriptionInput.Delegate = this;
            // The table and the description field report back to the exported handlers below.
            RegistrationCodesTable.Delegate = this;
            RegistrationCodesTable.DataSource = this;

            // Color RH text fields to distinguish from text content
            SetTextColorForDescriptiveLabel();

            
            // Ends with SetTableTitle, so the title reflects the cache just loaded.
            SetUpTextForViews();

            RegistrationCodesTable.ReloadData();

            // The field gets its own layer so a one-point black border can be drawn around it.
            DescriptionInput.WantsLayer = true;
            DescriptionInput.Layer.BorderColor = NSColor.Black.CGColor;
            DescriptionInput.Layer.BorderWidth = 1.0f;

            // Reading order starts as table title then properties panel; the scroll view is added
            // between them by PopulateRegistrationList when saving is on.
            _currentAccChildren = new List<NSObject>(new NSObject[] {RegistrationCodesTableTitle, RegistrationPropertiesParentBox});
            RegistrationManagementParentBox.AccessibilityChildren = _currentAccChildren.ToArray();
        }

        /// <summary>
        /// Called as each row view is added; adding row 0 selects it, which fires
        /// SelectionDidChange and fills the panel with the current registration.
        /// </summary>
        [Export("tableView:didAddRowView:forRow:")]
        public void DidAddRowView(NSTableView tableView, NSTableRowView rowView, nint row)
        {
            // set dialog focus on  the first registration code
            if (row == 0)
            {
                tableView.SelectRow(0, false);
            }
        }

        /// <summary>
        /// The table's row count is the size of the cache, so every change to the cache must be
        /// followed by ReloadData.
        /// </summary>
        [Export("numberOfRowsInTableView:")]
        public nint GetRowCount(NSTableView tableView)
        {
            return _cachedRegistrationCodes.Count;
        }
        
        [Export("tableView:viewForTableColumn:row:")]
        public NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // Reuses a cell with the registered identifier and builds a new one only when none is
            // available. The alias shows the custom description, or the code when the description
            // is null or empty.
            var cell = (RegistrationManagementTableCellView)tableView.MakeView(TABLE_CELL_VIEW_IDENTIFIER, this);
            if (cell == null)
            {
                cell = new RegistrationManagementTableCellView();
            }

            // Set the text to custom description. If not set, set it to region code.
            cell.Alias.StringValue = string.IsNullOrEmpty(_cachedRegistrationCodes[(int)row].CustomDescription) ? _cachedRegistrationCodes[(int)row].RegistrationCode : _cachedRegistrationCodes[(int)row].CustomDescription;
            // The label reads in-use or default depending on the presenter, and the next line
            // hides it on every row after row 0.
            cell.InUse.StringValue = Presenter.DisplayInUse ? LocalizedStrings.IN_USE : LocalizedStrings.DEFAULT;
            cell.InUse.Hidden = (uint)row > 0 ? true : false;
            cell.RegionCode.StringValue = _cachedRegistrationCodes[(int)row].FriendlyRegionName;
            cell.WantsLayer = true;
            return cell;
        }

        /// <summary>
        /// Runs before the selection moves: it undoes the highlight that SelectionDidChange put on
        /// the old row and resets its alias from the cache. It always returns true, so no change is
        /// refused.
        /// </summary>
        [Export("selectionShouldChangeInTableView:")]
        public bool SelectionShouldChange(NSTableView tableView)
        {
            // Set border of last selected entry to be normal
            var currentlySelectedEntry = (int)RegistrationCodesTable.SelectedRow;
            // The index can be -1 with nothing selected, or past the end after Remove has
            // shortened the cache.
            if (currentlySelectedEntry != -1 && currentlySelectedEntry < _cachedRegistrationCodes.Count())
            {
                // Column 0, creating the view if needed.
                RegistrationManagementTableCellView cell = (RegistrationManagementTableCellView)RegistrationCodesTable.GetView(0, currentlySelectedEntry, true);
				cell.WantsLayer = true;
                cell.Layer.BorderWidth = Style.TABLE_CELL_BORDER_WIDTH_NORMAL;
                cell.Layer.BackgroundColor = Style.TABLE_CELL_BACKGROUND_NORMAL.CGColor;
                cell.Alias.StringValue = string.IsNullOrEmpty(_cachedRegistrationCodes[currentlySelectedEntry].CustomDescription) ? _cachedRegistrationCodes[currentlySelectedEntry].RegistrationCode : _cachedRegistrationCodes[currentlySelectedEntry].CustomDescription;
            }

            return true;
        }

        /// <summary>
        /// Fills the panel from the cached entry of the new selection. An index of -1, as after
        /// DeselectAll in Remove, fails the bounds check and leaves the panel as
        /// SetRightSideViewVisbility last set it.
        /// </summary>
        [Export("tableViewSelectionDidChange:")]
        public void SelectionDidChange(NSNotification notification)
        {
            // Getting index of selected entry
            int selectedEntryIndex = (int)RegistrationCodesTable.SelectedRow;
            if (selectedEntryIndex < _cachedRegistrationCodes.Count() && selectedEntryIndex >= 0)
            {
                RegistrationPersistenceDto rpDto = _cachedRegistrationCodes[selectedEntryIndex];
                SetRightSideViewVisbility(true);

                // Set registration fields
				RegionName.StringValue = rpDto.FriendlyRegionName;
				RegistrationCode.StringValue = rpDto.RegistrationCode;

                // Set description input, adding an empty string if there is no description
                DescriptionInput.StringValue = rpDto.CustomDescription ?? "";

                // The keep-me-logged-in controls are hidden first, and SetKeepMeLoginVisibility
                // shows them only after the presenter reports the admin setting for this code as
                // true.
                KeepMeLoggedInCheckBox.Hidden = true;
                KeepMeLoggedInCheckBoxLabel.Hidden = true;
                KeepMeLoggedInDescription.Hidden = true;
                SetKeepMeLoginVisibility(rpDto.RegistrationCode);

                RemoveRegistrationButton.Enabled = true;
                // The checkbox starts from the stored setting; Save compares against that stored
                // value.
                KeepMeLoggedInCheckBox.State = rpDto.RememberMeSetting ? NSCellStateValue.On : NSCellStateValue.Off;

                // reset save button
                SaveButton.Enabled = false;
                // disable if entry is current registration codes
                if (selectedEntryIndex == 0)
                {
                    // Row 0 is the current registration and cannot be removed.
                    RemoveRegistrationButton.Enabled = false;
                }
                
                // Highlight selected Entry
                NSView selectedCell = (NSTableCellView)RegistrationCodesTable.GetView(0, selectedEntryIndex, true);
                // Marks the selected cell with the selected border and background;
                // SelectionShouldChange restores the normal look when the selection moves.
                selectedCell.WantsLayer = true;
                selectedCell.Layer.BorderColor = Style.TABLE_CELL_BORDER_COLOR_SELECTED.CGColor;
                selectedCell.Layer.BorderWidth = Style.TABLE_CELL_BORDER_WIDTH_SELECTED;
                selectedCell.Layer.BackgroundColor = Style.TABLE_CELL_BACKGROUND_SELECTED.CGColor;
            }
        }
        
        /// <summary>
        /// Fires for each edit in DescriptionInput, because this controller is its delegate. Any
        /// edit enables Save, even one that brings the text back to its stored value.
        /// </summary>
        [Export("controlTextDidChange:")]
        public void Changed(NSNotification notification)
        {
            SaveButton.Enabled = true;

            // Truncate input to DESCRIPTION_LIMIT characters
            if (DescriptionInput.StringValue.Count() > DESCRIPTION_LIMIT) {
                // A paste of 25 characters, for example, is cut to its first 20.
                DescriptionInput.StringValue = DescriptionInput.StringValue.Substring(0, DESCRIPTION_LIMIT);
            }
        }

        /// <summary>
        /// Presenter callback that replaces the cache, reloads the table and refreshes the title.
        /// When saving is on, the scroll view goes in at index 1, giving the order title, table,
        /// properties. The checkbox state is read here, so PopulateSaveRegistration has to come
        /// first for the insert to happen.
        /// </summary>
        public void PopulateRegistrationList(IEnumerable<RegistrationPersistenceDto> list)
        {
            _cachedRegistrationCodes = list.ToList();
            RegistrationCodesTable.ReloadData();
            SetTableTitle();
            if (SaveRegistrationCheckBox.State == NSCellStateValue.On)
            {
                _currentAccChildren.Insert(1, RegistrationCodesTableScrollView);
                RegistrationManagementParentBox.AccessibilityChildren = _currentAccChildren.ToArray();
            }
        }

        /// <summary>
        /// Sets only the checkbox; the title is refreshed by the next SetTableTitle call.
        /// </summary>
        public void PopulateSaveRegistration(bool saveRegistration)
        {
            SaveRegistrationCheckBox.State = saveRegistration ? NSCellStateValue.On : NSCellStateValue.Off;
        }

        // indicates if properties of registration are visible
        private void SetRightSideViewVisbility(bool visibility)
        {
            // Relies on the layer enabled in ViewWillAppear. Showing only swaps the panel's
            // background and toggles controls; no field values are cleared here.
            RegistrationPropertiesView.Layer.BackgroundColor = visibility ? Style.ENABLED_VIEW_BACKGROUND_COLOR.CGColor : Style.DISABLED_VIEW_BACKGROUND_COLOR.CGColor;

            // Hide Registration Code
            RegistrationCodeTag.Hidden = !visibility;
			RegistrationCode.Hidden = !visibility;

            // Hide Region Name
            RegionTag.Hidden = !visibility;
            RegionName.Hidden = !visibility;

            // Hide Custom Description
            DescriptionTag.Hidden = !visibility;
            DescriptionInput.Hidden = !visibility;

            // Set if the CheckBox should have a state of visible or not
            KeepMeLoggedInCheckBox.Hidden = !visibility;
            KeepMeLoggedInCheckBoxLabel.Hidden = !visibility;
            KeepMeLoggedInDescription.Hidden = !visibility;

            // Hide Buttons
            RemoveRegistrationButton.Hidden = !visibility;
            SaveButton.Hidden = !visibility;
        }

        /// <summary>
        /// Gives the tag labels and the checkbox description one shared color so they stand apart
        /// from the values.
        /// </summary>
        private void SetTextColorForDescriptiveLabel()
        {
            var textColor = Style.DESCRIPTIVE_TEXT_COLOR;
            RegistrationCodeTag.TextColor = textColor;
            RegionTag.TextColor = textColor;
            DescriptionTag.TextColor = textColor;
            KeepMeLoggedInDescription.TextColor = textColor;
        }

        /// <summary>
        /// Sets every button, tag and checkbox text from localized strings. The labels beside the
        /// two checkboxes are removed from the accessibility tree and the checkboxes carry the same
        /// title, so VoiceOver reads each caption once.
        /// </summary>
        private void SetUpTextForViews()
        {
            SaveButton.Title = LocalizedStrings.SAVE_BUTTON;
            SaveButton.Cell.AccessibilityLabel = LocalizedStrings.SAVE_BUTTON;
            CloseButton.Title = LocalizedStrings.CLOSE_BUTTON;
            CloseButton.Cell.AccessibilityLabel = LocalizedStrings.CLOSE_BUTTON;
            RemoveRegistrationButton.Title = LocalizedStrings.REMOVE_BUTTON;
            RemoveRegistrationButton.Cell.AccessibilityLabel = LocalizedStrings.REMOVE_BUTTON;

            RegistrationCodeTag.StringValue = LocalizedStrings.REGISTRATION_CODE_TAG;
            RegionTag.StringValue = LocalizedStrings.REGION_NAME_TAG;
            DescriptionTag.StringValue = LocalizedStrings.CUSTOM_NAME_DESCRIPTION;
            DescriptionInput.AccessibilityLabel = LocalizedStrings.CUSTOM_NAME_DESCRIPTION;

            KeepMeLoggedInCheckBoxLabel.StringValue = LocalizedStrings.KEEP_ME_LOGGED_IN_TAG;
            KeepMeLoggedInCheckBoxLabel.Cell.AccessibilityElement = false;
            KeepMeLoggedInCheckBox.AccessibilityTitle = LocalizedStrings.KEEP_ME_LOGGED_IN_TAG;
            KeepMeLoggedInCheckBox.Title = LocalizedStrings.KEEP_ME_LOGGED_IN_TAG;
            KeepMeLoggedInDescription.StringValue = LocalizedStrings.KEEP_ME_LOGGED_IN_DESCRIPTION;

            SaveRegistrationCheckBoxLabel.StringValue = LocalizedStrings.SAVE_REG_CODE;
            SaveRegistrationCheckBoxLabel.Cell.AccessibilityElement = false;
            SaveRegistrationCheckBox.AccessibilityTitle = LocalizedStrings.SAVE_REG_CODE;
            SaveRegistrationCheckBox.Title = LocalizedStrings.SAVE_REG_CODE;
            SetTableTitle();
        }

        /// <summary>
        /// Hides the base View with a typed one; the cast throws if the loaded view is another
        /// type.
        /// </summary>
        public new RegistrationManagementView View => (RegistrationManagementView)base.View;

        /// <summary>
        /// Presenter callback that empties the cache in place, reloads, updates the title and
        /// blanks the panel. Removing index 1 undoes the scroll view insertion made by
        /// PopulateRegistrationList.
        /// </summary>
        public void ClearRegistrationData()
        {
            _cachedRegistrationCodes.Clear();
            RegistrationCodesTable.ReloadData();

            SetTableTitle();

            SetRightSideViewVisbility(false);
            _currentAccChildren.RemoveAt(1);
            RegistrationManagementParentBox.AccessibilityChildren = _currentAccChildren.ToArray();
        }

        /// <summary>
        /// Three cases: any entries show the saved-registrations title; an empty list with saving
        /// on shows the no-registrations title; an empty list with saving off shows the
        /// saving-disabled title. The accessibility title mirrors the visible text.
        /// </summary>
        void SetTableTitle()
        {
            if(_cachedRegistrationCodes.Any())
            {
                RegistrationCodesTableTitle.StringValue = LocalizedStrings.SAVED_REGISTRATION_TITLE;
            } else if (SaveRegistrationCheckBox.State == NSCellStateValue.On)
            {
                RegistrationCodesTableTitle.StringValue = LocalizedStrings.NO_REGISTRATION_TITLE;
            } else
            {
                RegistrationCodesTableTitle.StringValue = LocalizedStrings.DISABLE_SAVE_REGISTRATION_TITLE;
            }
            RegistrationCodesTableTitle.AccessibilityTitle = RegistrationCodesTableTitle.StringValue;
        }

        /// <summary>
        /// Prompts only when Save is enabled, meaning there are unsaved edits, and saving is on.
        /// Yes saves and then allows closing, No closes without saving, Cancel (the third button)
        /// keeps the window open. The alert is modal, so it blocks until answered.
        /// </summary>
        public override bool WindowShouldClose()
        {
            if (SaveButton.Enabled && SaveRegistrationCheckBox.State == NSCellStateValue.On)
            {
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = LocalizedStrings.CLOSE_DIALOG_WITHOUT_SAVING_MSG
                };
                alert.AddButton(LocalizedStrings.YES_BUTTON);
                alert.AddButton(LocalizedStrings.NO_BUTTON);
                alert.AddButton(LocalizedStrings.CANCEL_BUTTON);

                var result = alert.RunModal();
                if (result == (long)NSAlertButtonReturn.First)
                {
                    OnSaveClicked(SaveButton);
                }
                return result != (long)NSAlertButtonReturn.Third;
            }
            return true;
        }

        /// <summary>
        /// Shows or hides the three keep-me-logged-in controls from the presenter's admin setting
        /// for the given code; as async void it applies once that lookup completes.
        /// </summary>
        private async void SetKeepMeLoginVisibility(string registrationCode)
        {
            var remoteRememberMeAdminSetting = await Presenter.GetRemoteRememberMeAdminSetting(registrationCode);
            KeepMeLoggedInCheckBox.Hidden = !remoteRememberMeAdminSetting;
            KeepMeLoggedInCheckBoxLabel.Hidden = !remoteRememberMeAdminSetting;
            KeepMeLoggedInDescription.Hidden = !remoteRememberMeAdminSetting;
        }

        /// <summary>
        /// Goes through WindowShouldClose, so the Close button gets the same unsaved-changes prompt
        /// as closing the window.
        /// </summary>
        [Action("OnCloseClicked:")]
        void OnCloseClicked(NSButton sender)
        {
            if (WindowShouldClose())
            {
                View.Window.Close();
            }
        }

        /// <summary>
        /// Turning saving on is stored at once. Turning it off asks for confirmation in a sheet:
        /// Yes stores false, while No checks the box again and refreshes the title.
        /// </summary>
        [Action("OnRememberRegistrationClicked:")]
        void OnRememberRegistrationClicked(NSButton sender)
        {
            if (sender.State == NSCellStateValue.Off)
            {
                var alert = new NSAlert()
                {
                    AlertStyle = NSAlertStyle.Warning,
                    MessageText = LocalizedStrings.DISABLE_REMEMBER_REGISTRATION_CONFIRMATION_MESSAGE,
                    Icon = NSImage.ImageNamed(PATH_TO_WARNING_ICON)
                };

                alert.AddButton(LocalizedStrings.YES_BUTTON);
                alert.AddButton(LocalizedStrings.NO_BUTTON);

                alert.BeginSheetForResponse(View.Window, (result =>
                {
                    if (result == (long)NSAlertButtonReturn.First)
                    {
                        Presenter.SaveSaveRegistration(false);
                    }
                    else
                    {
                        sender.State = NSCellStateValue.On;
                        SetTableTitle();
                    }
                }));
            }
            else
            {
                Presenter.SaveSaveRegistration(true);
            }
            // The sheet returns before it is answered, so this first shows the title for the box
            // as clicked; the No branch corrects it later.
            SetTableTitle();
        }
        // Prompt user if they wish to remove the selected entry and inform them of any consequences
        [Action("OnRemoveClicked:")]
        void OnRemoveClicked(NSButton sender)
        {
            // Looks up the entry shown in the panel. The text used in the message and the
            // announcement is the code alone, or description and code joined by a dash, for
            // example "Work" and "ABC" give "Work-ABC".
            var selectedRegistration = _cachedRegistrationCodes.Find(r => r.RegistrationCode == RegistrationCode.StringValue);
            var regCodeInfo = string.IsNullOrEmpty(selectedRegistration.CustomDescription) ? selectedRegistration.RegistrationCode : $"{(selectedRegistration.CustomDescription)}-{selectedRegistration.RegistrationCode}";
            var messageText = LocalizedStrings.REMOVE_REGISTRATION_CONFIRMATION_DIALOG_MESSAGE + regCodeInfo;
            // Setting up alert
            var alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Warning,
                MessageText = messageText
            };

            // Adding buttons
            alert.AddButton(LocalizedStrings.OK_BUTTON);
            // Button order matters: the response handler treats the first button, OK, as
            // confirmation.
            alert.AddButton(LocalizedStrings.CANCEL_BUTTON);

            // deleting registration code if user clicks "Ok" button
            alert.BeginSheetForResponse(View.Window, (async result =>
            {
                // On OK, removes the entry through the presenter and from the cache by code,
                // blanks the panel and deselects before reloading. The cache is already shorter
                // when DeselectAll fires SelectionShouldChange, which is why that handler checks
                // the index against the count.
                if (result == (long)NSAlertButtonReturn.First)
                {
                    Presenter.RemoveRegistration(RegistrationCode.StringValue);
                    _cachedRegistrationCodes.RemoveAll(r => r.RegistrationCode == RegistrationCode.StringValue);
                    SetRightSideViewVisbility(false);
                    RegistrationCodesTable.DeselectAll(this);
                    RegistrationCodesTable.ReloadData();
                    // The announcement is posted after a delay, otherwise it is not announced
                    DispatchQueue.MainQueue.DispatchAfter(new DispatchTime(DispatchTime.Now, REMOVE_ANNOUNCEMENT_DELAY_NS), () =>
                    {
                        // Runs on the main queue half a second after the removal; it uses the text
                        // captured before the entry was removed and posts it at high priority.
                        var value = $"{LocalizedStrings.MANAGE_LOGIN_REMOVE_ANNOUNCEMENT}{regCodeInfo}";
                        var userInfo = new NSDictionary(NSAccessibilityNotificationUserInfoKeys.AnnouncementKey,
                                                new NSString(value),
                                                NSAccessibilityNotificationUserInfoKeys.PriorityKey,
                                                NSAccessibilityPriorityLevel.High);
                        NSAccessibility.PostNotification(View.Window, NSAccessibilityElement.AnnouncementRequestedNotification, userInfo);
                    });
                }
            }));
        }

        // Updates the dialog's UX and changes the values in memory to reflect the changes of the user.
        [Action("OnSaveClicked:")]
        void OnSaveClicked(NSButton sender)
        {
            // Applies the panel values to each cached entry with the shown code. The OK-only alert
            // is shown as a sheet and does not stop the save from continuing.
            _cachedRegistrationCodes.FindAll(r => r.RegistrationCode == RegistrationCode.StringValue).ForEach(r =>
            {
                var originalRememberMeSettingValue = r.RememberMeSetting;
                var newRememberMeSettingValue = KeepMeLoggedInCheckBox.State == NSCellStateValue.On;

                // Show alert if the registration code is fetched from server
                if (Presenter.ShowRememberMeAlert(originalRememberMeSettingValue, newRememberMeSettingValue))
                {
                    var alert = new NSAlert()
                    {
                        AlertStyle = NSAlertStyle.Warning,
                        MessageText = LocalizedStrings.REMEMBER_ME_CHANGED_CONFIRMATION_MESSAGE,
                        Icon = NSImage.ImageNamed(PATH_TO_WARNING_ICON)
                    };
                    alert.AddButton(LocalizedStrings.OK_BUTTON);
                    alert.BeginSheet(View.Window);
                }

                // Check if the user changed the remember me setting of the current session
                if (_cachedRegistrationCodes.First().RegistrationCode == r.RegistrationCode)
                {
                    // The first cache entry is the current session, so a change to its setting is
                    // also passed to the live session.
                    Presenter.UpdateRememberMeForCurrentSession(newRememberMeSettingValue);
                }

                // The cached object is updated in place and is the same instance persisted just
                // below.
                r.CustomDescription = DescriptionInput.StringValue;
                r.RememberMeSetting = newRememberMeSettingValue;
            });

            // Single requires exactly one cached entry with this code and throws otherwise.
            Presenter.SaveRegistrationChange(_cachedRegistrationCodes.Single(r => r.RegistrationCode == RegistrationCode.StringValue));
            
            SaveButton.Enabled = false;
            // Clearing the first responder ends editing in the description field.
            DescriptionInput.Window.MakeFirstResponder(null);

            // With a row selected, the cell's alias is compared to the new one, where an empty
            // description falls back to the code. A change such as "Home" to an empty description
            // is announced as going from "Home" to the code, and then the cell is updated.
            if (RegistrationCodesTable.SelectedRow >= 0)
            {
                var selectedCell = (RegistrationManagementTableCellView)RegistrationCodesTable.GetView(0, (int)RegistrationCodesTable.SelectedRow, true);
                var currentAliasName = selectedCell.Alias.StringValue;
                var newAliasName = string.IsNullOrEmpty(DescriptionInput.StringValue) ? RegistrationCode.StringValue : DescriptionInput.StringValue;
                if (currentAliasName != newAliasName)
                {
                    var value = $"{LocalizedStrings.MANAGE_LOGIN_SAVE_ANNOUNCEMENT_PART1}{currentAliasName}{LocalizedStrings.MANAGE_LOGIN_SAVE_ANNOUNCEMENT_PART2}{newAliasName}";
                    var userInfo = new NSDictionary(NSAccessibilityNotificationUserInfoKeys.AnnouncementKey,
                        new NSString(value),
                        NSAccessibilityNotificationUserInfoKeys.PriorityKey,
                        NSAccessibilityPriorityLevel.High);
                    NSAccessibility.PostNotification(View.Window, NSAccessibilityElement.AnnouncementRequestedNotification, userInfo);
                }
                selectedCell.Alias.StringValue = newAliasName;
            }
            else
            {
                // With no selection there is no row to update, so the panel is blanked.
                SetRightSideViewVisbility(false);
            }
        }

        /// <summary>
        /// The checkbox state is read only when Save runs; this handler just marks the dialog as
        /// changed.
        /// </summary>
        [Action("OnCheckBoxClicked:")]
        void PerformClicked(NSButton sender)
        {
            // Whenever the user clicks on the checkbox, just let dialog know that something has changed.
            SaveButton.Enabled = true;
        }

        /// <summary>
        /// Disposes each outlet and sets it to null; the null checks let it run more than once.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (CloseButton != null) {
				CloseButton.Dispose();
				CloseButton = null;
            }
            if (DescriptionInput != null) {
				DescriptionInput.Dispose();
				DescriptionInput = null;
            }
            if (DescriptionTag != null) {
				DescriptionTag.Dispose();
				DescriptionTag = null;
            }
            if (KeepMeLoggedInCheckBox != null) {
				KeepMeLoggedInCheckBox.Dispose();
				KeepMeLoggedInCheckBox = null;
            }
            if (KeepMeLoggedInCheckBoxLabel != null) {
				KeepMeLoggedInCheckBoxLabel.Dispose();
				KeepMeLoggedInCheckBoxLabel = null;
            }
            if (KeepMeLoggedInDescription != null) {
				KeepMeLoggedInDescription.Dispose();
				KeepMeLoggedInDescription = null;
            }
            if (RegionName != null) {
				RegionName.Dispose();
				RegionName = null;
            }
            if (RegionTag != null) {
				RegionTag.Dispose();
				RegionTag = null;
            }
            if (RegistrationCode != null) {
				RegistrationCode.Dispose();
				RegistrationCode = null;
            }
            if (RegistrationCodesTable != null) {
				RegistrationCodesTable.Dispose();
				RegistrationCodesTable = null;
            }
            if (RegistrationCodesTableTitle != null) {
				RegistrationCodesTableTitle.Dispose();
				RegistrationCodesTableTitle = null;
            }
            if (RegistrationCodeTag != null) {
				RegistrationCodeTag.Dispose();
				RegistrationCodeTag = null;
            }
            if (RegistrationManagementParentBox != null) {
				RegistrationManagementParentBox.Dispose();
				RegistrationManagementParentBox = null;
            }
            if (RegistrationPropertiesParentBox != null) {
				RegistrationPropertiesParentBox.Dispose();
				RegistrationPropertiesParentBox = null;
            }
            if (RegistrationPropertiesView != null) {
				RegistrationPropertiesView.Dispose();
				RegistrationPropertiesView = null;
            }
            if (RegistrationTableHeader != null) {
				RegistrationTableHeader.Dispose();
				RegistrationTableHeader = null;
            }
            if (RegistrationTableSpiltLine != null) {
				RegistrationTableSpiltLine.Dispose();
				RegistrationTableSpiltLine = null;
            }
            if (RemoveRegistrationButton != null) {
				RemoveRegistrationButton.Dispose();
				RemoveRegistrationButton = null;
            }
            if (SaveButton != null) {
				SaveButton.Dispose();
				SaveButton = null;
            }
            if (SaveRegistrationCheckBox != null) {
				SaveRegistrationCheckBox.Dispose();
				SaveRegistrationCheckBox = null;
            }
            if (SaveRegistrationCheckBoxLabel != null) {
				SaveRegistrationCheckBoxLabel.Dispose();
				SaveRegistrationCheckBoxLabel = null;
            }
            if (RegistrationCodesTableScrollView != null) {
				RegistrationCodesTableScrollView.Dispose();
				RegistrationCodesTableScrollView = null;
            }
		}

        /// <summary>
        /// Outlets are connected by the runtime when the interface loads and are null before that
        /// and after ReleaseDesignerOutlets.
        /// </summary>
        [Outlet]
        NSButton CloseButton { get; set; }

        [Outlet]
        NSTextField DescriptionInput { get; set; }

        [Outlet]
        NSTextField DescriptionTag { get; set; }

        [Outlet]
        NSButton KeepMeLoggedInCheckBox { get; set; }

        [Outlet]
        NSTextField KeepMeLoggedInCheckBoxLabel { get; set; }

        [Outlet]
        NSTextField KeepMeLoggedInDescription { get; set; }

        [Outlet]
        NSTextField RegionName { get; set; }

        [Outlet]
        NSTextField RegionTag { get; set; }

        /// <summary>
        /// Holds the code of the selected registration; Save and Remove use its text as the key
        /// into the cache.
        /// </summary>
        [Outlet]
        NSTextField RegistrationCode { get; set; }

        [Outlet]
        NSTableView RegistrationCodesTable { get; set; }

        /// <summary>
        /// Added to and removed from the accessibility children as registration saving is turned on
        /// or the list is cleared.
        /// </summary>
        [Outlet]
        NSScrollView RegistrationCodesTableScrollView { get; set; }

        [Outlet]
        NSTextField RegistrationCodesTableTitle { get; set; }

        [Outlet]
        NSTextField RegistrationCodeTag { get; set; }

        [Outlet]
        NSBox RegistrationManagementParentBox { get; set; }

        [Outlet]
        NSBox RegistrationPropertiesParentBox { get; set; }

        [Outlet]
        NSView RegistrationPropertiesView { get; set; }

        [Outlet]
        NSTableHeaderView RegistrationTableHeader { get; set; }

        [Outlet]
        NSBox RegistrationTableSpiltLine { get; set; }

        [Outlet]
        NSButton RemoveRegistrationButton { get; set; }

        [Outlet]
        NSButton SaveButton { get; set; }

        [Outlet]
        NSButton SaveRegistrationCheckBox { get; set; }

        [Outlet]
        NSTextField SaveRegistrationCheckBoxLabel { get; set; }
    }
}
