/*
 * Switches the application culture from a locale string and tells subscribed listeners when it
 * actually changed.
 */
using System.Globalization;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.Services.Localization
{
    public class LocalizationManager : ILocalizationManager
    {
        // One language for the whole application: presenters subscribe their screens without a reference to the manager.
        public static event EventHandler CurrentLanguageChanged;

        /// <summary>
        /// Adding or removing through any instance changes the one static list, so every manager
        /// raises to the same subscribers.
        /// </summary>
        public event EventHandler LanguageChanged
        {
            add => CurrentLanguageChanged += value;
            remove => CurrentLanguageChanged -= value;
        }

        public string Locale
        {
            set
            {
                // Null or empty locales are ignored without logging.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                try
                {
                    // Underscore forms are accepted: en_US becomes en-US before the lookup.
                    var culture = CultureInfo.GetCultureInfo(value.Replace('_', '-'));
                    // Setting the current culture again raises nothing, so listeners don't redraw
                    // without a change.
                    if (Equals(culture, LocalizedStrings.Culture))
                    {
                        return;
                    }
                    LocalizedStrings.Culture = culture;
                    Log.Info("Locale set to {Locale}", LocalizedStrings.Culture.Name);
                    // Raised only after Culture is set, so handlers that read LocalizedStrings get
                    // the new language.
                    CurrentLanguageChanged?.Invoke(this, EventArgs.Empty);
                }
                catch (CultureNotFoundException ex)
                {
                    // An unknown name only logs a warning; the previous culture stays in place.
                    Log.Warning("Unknown locale " + value, ex);
                }
            }
        }
    }
}
