/*
 * Drives the change-language dialog. The presenter calls Populate with the current locale and the
 * available languages, and the combo box lists their localized names. Save is enabled only while
 * the chosen language differs from the starting one. Pressing Save hands the selected locale to
 * the presenter, while Cancel just closes the window. Populate must run before any selection is
 * read, because SelectedLocale indexes the list that Populate stores.
 */
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.macOS.Infrastructure;
using AppKit;
using System.Linq;
using System.Collections.Generic;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase;

namespace WorkSpacesClient.macOS.UseCases.ChangeLanguageUseCase
{
	[Register ("ChangeLanguageController")]
	public partial class ChangeLanguageViewController : BaseViewController<IChangeLanguagePresenterInput>, IChangeLanguagePresenterOutput
	{
		/// <summary>
		/// Kept in the same order as the combo box items, so a combo index maps straight to a
		/// language.
		/// </summary>
		private List<Language> _languages;
		private string _initial_locale;

		public override string Title { get { return LocalizedStrings.CHANGE_LANGUAGE_DIALOG_TITLE; } }

		public ChangeLanguageViewController (NativeHandle handle) : base (handle)
		{
			Initialize ();
		}

		[Export ("initWithCoder:")]
		public ChangeLanguageViewController (NSCoder coder) : base (coder)
		{
			Initialize ();
		}

		public ChangeLanguageViewController () : base ("ChangeLanguageView", NSBundle.MainBundle)
		{
			Initialize ();
		}

		void Initialize ()
        {
		}

		/// <summary>
		/// Maps the combo box's selected index back to the language list; for example, selecting
		/// the third item returns _languages[2].Locale.
		/// </summary>
		public string SelectedLocale => _languages [(int)SelectLanguageComboBox.SelectedIndex].Locale;

        public override void ViewDidLoad()
        {
            SelectLanguageLabel.StringValue = LocalizedStrings.SELECT_LANGUAGE;
            SelectLanguageLabel.TextColor = WorkSpacesClient.macOS.UI.Constant.Style.DESCRIPTIVE_TEXT_COLOR_DARK_BG;
            SelectLanguageLabel.Cell.AccessibilityElement = false;
            CancelButton.Title = LocalizedStrings.CANCEL_BUTTON;
            SaveButton.Title = LocalizedStrings.SAVE_BUTTON;
            SelectLanguageComboBox.SelectionChanged += ((sender, e) =>
            {
                // Comparing against the starting locale keeps Save disabled when the user goes
                // back to the current language.
                SaveButton.Enabled = SelectedLocale != _initial_locale;
            });
            SelectLanguageComboBox.AccessibilityLabel = LocalizedStrings.SELECT_LANGUAGE;
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            SelectLanguageComboBox.RefusesFirstResponder = false;
            SelectLanguageComboBox.BecomeFirstResponder();
        }

        public void Populate(string currentLocale, IEnumerable<Language> languages)
        {
			_initial_locale  = currentLocale;
			_languages = languages.ToList ();
            SelectLanguageComboBox.RemoveAll();
			foreach (var language in languages)
			{
				SelectLanguageComboBox.Add(new NSString(language.LocalizedName));
			}

            // Preselects the current language by its position in the list. VisibleItems is set to
            // the count so the dropdown shows every language without scrolling.
            SelectLanguageComboBox.SelectItem (_languages.FindIndex (c => c.Locale == currentLocale));
            SelectLanguageComboBox.VisibleItems = _languages.Count;
        }

		public void CloseWindow()
		{
			View.Window.Close ();
		}

		partial void CancelButtonPressed (NSObject sender)
		{
			CloseWindow ();
		}

		partial void SaveButtonPressed (NSObject sender)
		{
			Presenter.SetNewLocale (SelectedLocale);
		}

		public new ChangeLanguageView View {
			get { return (ChangeLanguageView)base.View; }
		}
    }
}
