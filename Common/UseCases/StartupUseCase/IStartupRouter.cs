/*
 * Navigation targets for startup: the registration, pre-session and authenticator flows, which
 * take the startup settings, and the two Highlander connections, the first given a HomerunConfig.
 */
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;

namespace WorkSpacesClient.Common.UseCases.StartupUseCase
{
    public interface IStartupRouter
    {
        void PerformStartupActions(StartUpConfigDto dto);

        void NavigateToRegisterUseCase(StartUpConfigDto dto);

        void NavigateToBeginPreSessionUseCase(StartUpConfigDto dto);

        void NavigateToBeginAuthenticatorUseCase(StartUpConfigDto dto);

        void NavigateToHighlanderHomerunConnection(HomerunConfig dto);

        void NavigateToHighlanderTripleStreaming();
    }
}
