/*
 * Lets the application shell open the registration use case.
 */
namespace WorkSpacesClient.Common.UseCases.ShellUseCase
{
    public interface IShellRouter
    {
        void NavigateToRegisterUseCase();
    }
}
