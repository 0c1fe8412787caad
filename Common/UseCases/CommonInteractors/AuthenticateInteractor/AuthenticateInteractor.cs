namespace WorkSpacesClient.Common.UseCases.CommonInteractors.AuthenticateInteractor
{
    public class AuthenticateInteractor
    {
    }
}
