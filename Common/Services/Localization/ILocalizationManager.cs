namespace WorkSpacesClient.Common.Services.Localization
{
    public interface ILocalizationManager
    {
        event EventHandler LanguageChanged;

        string Locale { set; }
    }

    // A screen whose strings are redrawn when the user changes the language; its presenter subscribes it.
    public interface ILanguageChangedListener
    {
        void LanguageChanged(object sender, EventArgs args);
    }
}
