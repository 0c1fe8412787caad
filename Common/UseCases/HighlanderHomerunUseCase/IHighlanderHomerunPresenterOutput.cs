/*
 * View contract for the homerun flow: it receives the homerun configuration and a status message
 * to show.
 */
using WorkSpacesClient.Common.Infrastructure;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    public interface IHighlanderHomerunPresenterOutput : IPresenterOutputBase
    {
        void SetHomerunConfig(HomerunConfig homerunConfig);
        void SetStatus(string message);
    }
}
