/*
 * Turns menu commands into dialogs, navigation and system actions for the macOS client. Each
 * navigation method first emits one Flow metric with a count of METRIC_COUNT_ONE. It then asks the
 * dialog service to build a view controller and presenter pair named by their types, asks the
 * router service to navigate, or calls AppKit directly to open a URL. QuitWorkspace is the
 * exception: it only terminates the app and emits nothing. The injected services and caches are
 * held read-only and shared by all methods, and no call order is needed between them. SendFeedback
 * is the only method that chooses among several sources, and the end-pools dialog is the only
 * dialog whose outcome can quit the application.
 */
using WorkSpacesClient.macOS.UseCases.AutoLogUploadUseCase;
using AppKit;
using Foundation;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UseCases.AboutWorkspaceUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;
using WorkSpacesClient.macOS.UseCases.ChangeLanguageUseCase;
using WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.macOS.UseCases.EndPoolsSessionUseCase;
using WorkSpacesClient.macOS.UseCases.HealthCheckUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.macOS.UseCases.KeySettingsUseCase;
using WorkSpacesClient.macOS.UseCases.ProxyUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.RebootUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.RebuildUseCase;
using WorkSpacesClient.macOS.UseCases.RegistrationManagementUseCase;
using WorkSpacesClient.macOS.UseCases.StreamingSettingsUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.UseCases.AboutWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.AutoLogUploadUseCase;
using WorkSpacesClient.Common.UseCases.ChangeLanguageUseCase;
using WorkSpacesClient.Common.UseCases.CoBrandingUseCase;
using WorkSpacesClient.Common.UseCases.CommonGateways.ApiGateway.CustomizationService;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.KeySettingsUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.ProxyUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase.RegistrationManagementUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.RebootPresenter;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.TerminateUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase;
using WorkSpacesClient.Common.UseCases.SendFeedbackUseCase;
using WorkSpacesClient.Common.UseCases.StreamingSettingsUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;

namespace WorkSpacesClient.macOS.Menu;

using Common.Services.Metrics;
using Common.UseCases.MenuUseCase;
using Common.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;
using Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using Common.UseCases.SelfServiceUseCase.RebootPresenter;
using Common.UseCases.SelfServiceUseCase.RebuildPresenter;
using UseCases.AutoLogUploadUseCase;
using UseCases.AboutWorkspaceUseCase;
using UseCases.DesktopDeviceRedirectionUseCase;
using UseCases.EndPoolsSessionUseCase;
using UseCases.HealthCheckUseCase;
using UseCases.KeySettingsUseCase;
using UseCases.ProxyUseCase;
using UseCases.RegistrationManagementUseCase;
using UseCases.ChangeLanguageUseCase;
using UseCases.StreamingSettingsUseCase;

/// <summary>
/// One instance serves every menu action, so the methods keep no per-call state in fields.
/// </summary>
public class MenuRouter : IMenuRouter
{
    /// <summary>
    /// Used only by the registration flow, which navigates instead of opening a dialog.
    /// </summary>
    private readonly RouterService _routerService;
    /// <summary>
    /// Builds and shows most screens; the four generic arguments name the view controller, the
    /// presenter and the presenter's input and output interfaces.
    /// </summary>
    private readonly DialogService _dialogService;
    /// <summary>
    /// Only used to build the mail launch string in SendFeedback.
    /// </summary>
    private readonly SendFeedbackInteractor _sendFeedback;
    /// <summary>
    /// Fallback source of the support link, used only when no customization branding is cached.
    /// </summary>
    private readonly ICobrandingInteractor _cobrandingInteractor;
    /// <summary>
    /// First source checked by SendFeedback; its macOS branding can supply a support email or a
    /// support link.
    /// </summary>
    private readonly ClientCustomizationCache _clientCustomizationCache;
    private readonly IStateManager _stateManager;
    /// <summary>
    /// Every flow metric in this class records a single occurrence.
    /// </summary>
    private const float METRIC_COUNT_ONE = 1.0f;

    public MenuRouter(RouterService routerService, DialogService dialogService,
        SendFeedbackInteractor sendFeedback,
        IStateManager stateManager,
        ICobrandingInteractor cobrandingInteractor,
        ClientCustomizationCache clientCustomizationCache
    )
    {
        _routerService = routerService;
        _dialogService = dialogService;
        _sendFeedback = sendFeedback;
        _stateManager = stateManager;
        _cobrandingInteractor = cobrandingInteractor;
        _clientCustomizationCache = clientCustomizationCache;
    }

    public void NavigateToDeviceRedirectionUseCase(ActionContext actionContext)
    {
        // The metric is emitted before the dialog is requested, so it counts each request to open
        // it.
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowDeviceRedirectionsDialog, METRIC_COUNT_ONE);

        // Unlike the other dialogs this one cannot be cancelled, and both halves receive the
        // clicked item's action context, presenter first and then view controller.
        this._dialogService.ShowDialog<
            DesktopDeviceRedirectionViewController,
            DesktopDeviceRedirectionPresenter,
            IDesktopDeviceRedirectionPresenterInput,
            IDesktopDeviceRedirectionPresenterOutput>(
            isCancelable: false,
            onCreateCallback: (vc, p) =>
            {
                p.Initialize(actionContext);
                vc.Initialize(actionContext);
            });
    }

    public void NavigateToRegisterUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowRegistrationDialog, METRIC_COUNT_ONE);

        // Registration goes through the router service rather than the dialog service, with no
        // extra options.
        this._routerService.NavigateTo<
            RegistrationViewController,
            RegistrationPresenter,
            IRegistrationPresenterInput,
            IRegistrationPresenterOutput>();
    }

    public void NavigateToRebootUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowRebootWorkspaceDialog, METRIC_COUNT_ONE);
        // Passes isLong: true, as the self-service and most settings dialogs below do; the
        // remaining dialogs use the service defaults.
        this._dialogService.ShowDialog<
            RebootViewController,
            RebootPresenter,
            IRebootPresenterInput,
            IRebootPresenterOutput>(isLong: true);
    }

    public void NavigateToSwitchRunningModeUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowSwitchRunningModeDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            SwitchRunningModeViewController,
            SwitchRunningModePresenter,
            ISwitchRunningModePresenterInput,
            ISwitchRunningModePresenterOutput>(isLong: true);
    }

    public void NavigateToProxySettingsUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowProxySettings, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            ProxyViewController,
            ProxyPresenter,
            IProxyPresenterInput,
            IProxyPresenterOutput>();
    }

    public void ShowRegistrationManagementDialog()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowRegistrationManagementDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            RegistrationManagementViewController,
            RegistrationManagementPresenter,
            IRegistrationManagementPersenterInput,
            IRegistrationManagementPresenterOutput>(isLong: true);
    }

    public void NavigateToChangeLanguageUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowChangeLanguageDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            ChangeLanguageViewController,
            ChangeLanguagePresenter,
            IChangeLanguagePresenterInput,
            IChangeLanguagePresenterOutput>();
    }

    public void SendFeedback()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowSendFeedback, METRIC_COUNT_ONE);
        // The feedback target is chosen in this order: the cached branding's support email, then
        // its support link, and only when no branding is cached, the co-branding assets' support
        // link.
        string? url = "";
        if (_clientCustomizationCache?.CachedBranding != null)
        {
            if (!string.IsNullOrWhiteSpace(_clientCustomizationCache.CachedBranding?.DeviceTypeOsx?.SupportEmail))
            {
                url = _clientCustomizationCache.CachedBranding.DeviceTypeOsx.SupportEmail;
                // An email takes priority and returns at once, so the link handling below is
                // skipped.
                NSWorkspace.SharedWorkspace.OpenUrl(NSUrl.FromString(_sendFeedback.GetEmailLaunchString(url)));
                return;
            }
            else if (!string.IsNullOrWhiteSpace(_clientCustomizationCache.CachedBranding?.DeviceTypeOsx?.SupportLink))
                {
                    url = _clientCustomizationCache.CachedBranding.DeviceTypeOsx.SupportLink;
                }
        }
        else
        {
            // Reached when the branding or the whole cache is null; the ?. lets missing assets
            // yield a null url.
            url = _cobrandingInteractor.GetCachedAssets()?.SupportLinkUrl;
        }
        // For example, branding with a blank email and a set link opens that link. Branding with
        // neither leaves url empty, and missing branding with no co-branding assets leaves it
        // null, and both of those cases reach the else branch.
        if (!string.IsNullOrWhiteSpace(url))
        {
            NSWorkspace.SharedWorkspace.OpenUrl(NSUrl.FromString(url));
        }
        else
        {
            // When no link was found, the launch string is built from the empty or null url, so
            // the result depends on how GetEmailLaunchString treats a blank address.
            NSWorkspace.SharedWorkspace.OpenUrl(NSUrl.FromString(_sendFeedback.GetEmailLaunchString(url)));
        }
    }

    public void OpenUserGuidePage()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowUserGuide, METRIC_COUNT_ONE);
        // Opens the fixed user guide page with the system's default handler for that URL.
        NSWorkspace.SharedWorkspace.OpenUrl(NSUrl.FromString("https://help.example/workspaces/userguide/clients.html"));
    }

    public void NavigateToIncreaseVolumeSizeUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowIncreaseRootVolumeSizeDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            IncreaseVolumeSizeViewController,
            IncreaseVolumeSizePresenter,
            IIncreaseVolumeSizePresenterInput,
            IIncreaseVolumeSizePresenterOutput>(isLong: true);
    }

    public void ShowAboutWorkspaceDialog()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowAboutDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            AboutWorkspaceViewController,
            AboutWorkspacePresenter,
            IAboutWorkspacePresenterInput,
            IAboutWorkspacePresenterOutput>();
    }

    public void ShowChangeComputeTypeDialog()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowChangeComputeTypeDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            ChangeComputeTypeViewController,
            ChangeComputeTypePresenter,
            IChangeComputeTypePresenterInput,
            IChangeComputeTypePresenterOutput>(isLong: true);
    }

    public void QuitWorkspace()
    {
        // Ends the application through AppKit without emitting a metric; the end-pools dialog
        // callback also calls it.
        NSApplication.SharedApplication.Terminate(null);
    }

    public void NavigateToHealthCheckUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowRunDiagnostics, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            HealthCheckViewController,
            HealthCheckPresenter,
            IHealthCheckPresenterInput,
            IHealthCheckPresenterOutput>();
    }

    public void NavigateToRebuildUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowRebuildDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            RebuildViewController,
            RebuildPresenter,
            IRebuildPresenterInput,
            IRebuildPresenterOutput>(isLong: true);
    }

    public void NavigateToEndPoolsSessionUseCase(bool shouldQuitApplication)
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowEndPoolsSessionDialog, METRIC_COUNT_ONE);
        // TerminateUseCase fills the presenter slot here, and the callback only uses the view
        // controller to subscribe to its SessionTerminate event.
        this._dialogService.ShowDialog<
            EndPoolsSessionViewController,
            TerminateUseCase,
            ITerminateUseCaseInput,
            ITerminateUseCaseOutput>(
            isLong: true,
            onCreateCallback: (vm, _) =>
            {
                // One handler is attached per dialog instance, and it captures
                // shouldQuitApplication from this call.
                vm.SessionTerminate += (bool isTerminated) =>
                {
                    // For bools the non-short-circuit & gives the same result as &&: the app quits
                    // only when the caller asked for it and the session really ended. For example,
                    // shouldQuitApplication false with isTerminated true leaves the app running.
                    if (shouldQuitApplication & isTerminated)
                    {
                        this.QuitWorkspace();
                    }
                };
            }
        );
    }

    public void NavigateToWorkspaceInfoUseCase()

    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowWorkspaceInformationDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            WorkspaceInfoViewController,
            WorkspaceInfoPresenter,
            IWorkspaceInfoPresenterInput,
            IWorkspaceInfoPresenterOutput>();
    }

    public void NavigateToStreamingSettingsUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowStreamingSettingsDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            StreamingSettingsViewController,
            StreamingSettingsPresenter,
            IStreamingSettingsPresenterInput,
            IStreamingSettingsPresenterOutput>(isLong: true);
    }

    public void NavigateToKeySettingsUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowKeySettings, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            KeySettingsViewController,
            KeySettingsPresenter,
            IKeySettingsPresenterInput,
            IKeySettingsPresenterOutput>(isLong: true);
    }

    public void NavigateToAutoLogUploadUseCase()
    {
        Metric.Emit(Common.Services.Metrics.Operation.Flow, MetricName.FlowShowAutoLogDialog, METRIC_COUNT_ONE);
        this._dialogService.ShowDialog<
            AutoLogUploadViewController,
            AutoLogUploadPresenter,
            IAutoLogUploadPresenterInput,
            IAutoLogUploadPresenterOutput>();
    }
}
