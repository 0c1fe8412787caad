/*
 * Navigation targets for the homerun flow: registration, the error screen, or streaming over
 * Highlander or DCV, where each protocol can be entered either from a prepared resource or from a
 * resource summary.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;

namespace WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase
{
    public interface IHighlanderHomerunRouter
    {
        void NavigateToRegisterUseCase();
        void NavigateToHighlanderStreamingUseCase(PreparedHighlanderResource preparedHighlanderResource);
        void NavigateToHighlanderStreaming(HighlanderResourceSummary highlanderResourceSummary);
        void NavigateToErrorUseCase(ErrorContextDto context);
        void NavigateToDcvStreamingUseCase(PreparedDcvResource preparedDcvResource);
        void NavigateToDcvStreaming(DcvResourceSummary dcvResourceSummary);
    }
}
