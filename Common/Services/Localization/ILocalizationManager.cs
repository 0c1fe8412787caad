namespace WorkSpacesClient.Common.Services.Localization
{
    public interface ILocalizationManager
    {
        string Locale { set; }
    }
}
