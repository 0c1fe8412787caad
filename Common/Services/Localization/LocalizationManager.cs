using System.Globalization;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.Common.Services.Localization
{
    public class LocalizationManager : ILocalizationManager
    {
        public string Locale
        {
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                try
                {
                    LocalizedStrings.Culture = CultureInfo.GetCultureInfo(value.Replace('_', '-'));
                    Log.Info("Locale set to {Locale}", LocalizedStrings.Culture.Name);
                }
                catch (CultureNotFoundException ex)
                {
                    Log.Warning("Unknown locale " + value, ex);
                }
            }
        }
    }
}
