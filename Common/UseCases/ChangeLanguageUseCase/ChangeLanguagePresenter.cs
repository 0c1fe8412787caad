/*
 * Lets the user pick the client language from a fixed list. BeginUseCase gives the view the
 * current language and one Language per supported locale, each named in its own language.
 * SetNewLocale stores the choice in the user settings, applies it through the localization manager
 * and closes the window.
 */
using System.Globalization;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.SettingUseCase;

namespace WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase
{
    public interface IChangeLanguagePresenterInput : IPresenterInputBase
    {
        void SetNewLocale(string locale);
    }

    public interface IChangeLanguagePresenterOutput : IPresenterOutputBase
    {
        string SelectedLocale { get; }

        void Populate(string currentLocale, IEnumerable<Language> languages);

        void CloseWindow();
    }

    public class Language
    {
        public Language(string locale, string localizedName)
        {
            Locale = locale;
            LocalizedName = localizedName;
        }

        public string Locale { get; }

        public string LocalizedName { get; }
    }

    public class ChangeLanguagePresenter : PresenterBase<IChangeLanguagePresenterOutput>, IChangeLanguagePresenterInput
    {
        // The languages the client's strings come in; the first is the neutral one.
        private static readonly string[] SupportedLocales = { "en", "de" };

        private readonly ISettingsInteractor _settingsInteractor;
        private readonly ILocalizationManager _localizationManager;

        public ChangeLanguagePresenter(ISettingsInteractor settingsInteractor, ILocalizationManager localizationManager)
        {
            _settingsInteractor = settingsInteractor;
            _localizationManager = localizationManager;
        }

        public override Task BeginUseCase()
        {
            // LocalizedStrings.Culture wins when it is set; otherwise the UI culture is used.
            // Either way only the two-letter code is kept, so de-AT gives de.
            var current = (LocalizedStrings.Culture ?? CultureInfo.CurrentUICulture).TwoLetterISOLanguageName;
            // A current language outside the list falls back to the first entry, so a French UI
            // shows en as selected.
            Output.Populate(SupportedLocales.Contains(current) ? current : SupportedLocales[0], SupportedLocales.Select(locale =>
            {
                var culture = CultureInfo.GetCultureInfo(locale);
                // NativeName is the language's name in that language, for example Deutsch for de;
                // ToTitleCase then capitalises its words with that culture's rules.
                return new Language(locale, culture.TextInfo.ToTitleCase(culture.NativeName));
            }));
            return Task.CompletedTask;
        }

        public void SetNewLocale(string locale)
        {
            var settings = _settingsInteractor.GetUserSettings();
            settings.Locale = locale;
            _settingsInteractor.SaveUserSettings(settings);
            // The locale is not checked against SupportedLocales here; whatever string the view
            // passes is saved and applied.
            _localizationManager.Locale = locale;
            Output.CloseWindow();
        }
    }
}
