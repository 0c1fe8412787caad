using WorkSpacesClient.Common.Infrastructure;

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
        public override Task BeginUseCase() => throw new NotImplementedException();

        public void SetNewLocale(string locale) => throw new NotImplementedException();
    }
}
