/*
 * Carries out the homerun use case's navigation in two ways. Screen changes go through
 * RouterService.NavigateTo, which receives the view controller, presenter and the presenter's
 * input and output interfaces as type arguments. Streaming requests instead pass a prepared
 * resource or a resource summary to MacSessionFactory, which builds a Highlander or DCV session.
 * The router keeps no state besides these two collaborators.
 */
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.InSession;
using ErrorPresenter = WorkSpacesClient.Common.UseCases.ErrorUseCase.ErrorPresenter;
using ErrorViewController = WorkSpacesClient.macOS.UseCases.ErrorUseCase.ErrorViewController;

namespace WorkSpacesClient.macOS.UseCases.HighlanderHomerunUseCase;

public class HighlanderHomerunRouter : IHighlanderHomerunRouter
{
    private readonly RouterService _navigationService;
    private MacSessionFactory _macSessionFactory;

    public HighlanderHomerunRouter(RouterService routerService, MacSessionFactory sessionFactory)
    {
        _navigationService = routerService;
        _macSessionFactory = sessionFactory;
    }

    public void NavigateToRegisterUseCase()
    {
        _navigationService
            .NavigateTo<RegistrationViewController, RegistrationPresenter, IRegistrationPresenterInput,
                IRegistrationPresenterOutput>();
    }

    public void NavigateToHighlanderStreamingUseCase(PreparedHighlanderResource preparedHighlanderResource)
    {
        // Each session kind has two entry points: this one passes a prepared resource and the next
        // passes only a summary, and both go to ConstructHighlanderSession overloads.
        _macSessionFactory.ConstructHighlanderSession(preparedHighlanderResource);
    }

    public void NavigateToHighlanderStreaming(
        HighlanderResourceSummary highlanderResourceSummary)
    {
        _macSessionFactory.ConstructHighlanderSession(highlanderResourceSummary);
    }

    public void NavigateToErrorUseCase(ErrorContextDto context)
    {
        // The callback receives the view and the presenter and hands the error context to the
        // presenter, so the error screen has what it needs to show.
        _navigationService.NavigateTo<ErrorViewController, ErrorPresenter, IErrorPresenterInput,
            IErrorPresenterOutput>((vm, p) => p.SetErrorContext(context));
    }

    public void NavigateToDcvStreamingUseCase(PreparedDcvResource preparedDcvResource)
    {
        // As with Highlander, DCV sessions can be built from a prepared resource or, below, from a
        // summary.
        _macSessionFactory.ConstructDcvSession(preparedDcvResource);
    }
    
    public void NavigateToDcvStreaming(
        DcvResourceSummary dcvResourceSummary)
    {
        _macSessionFactory.ConstructDcvSession(dcvResourceSummary);
    }
}
