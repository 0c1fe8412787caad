/*
 * Configures the Autofac container for the macOS client by binding platform implementations,
 * routers, view controllers and protocol adapters to the interfaces the common layer asks for. The
 * overridden hook receives a ContainerBuilder, and the inherited container field is what the
 * public accessors resolve from; the crash handler in MainClass also resolves the device and
 * settings through it. Lifetimes matter when changing a line: SingleInstance types are shared by
 * every consumer of that container, types registered without it are built anew on each resolve,
 * and ExternallyOwned instances are never disposed by the container.
 */
using System.ComponentModel.Design;
using WorkSpacesClient.Common.AccessService;
using WorkSpacesClient.Common.Entity;
using System.Runtime.Versioning;
using Autofac;
using AppKit;
using WorkSpacesClient.Common;
using WorkSpacesClient.Common.Infrastructure;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;
using WorkSpacesClient.macOS.InSession;
using WorkSpacesClient.Common.UseCases.ShellUseCase;
using WorkSpacesClient.macOS.UseCases.ShellUseCase;
using WorkSpacesClient.macOS.UseCases.Authenticate;
using WorkSpacesClient.macOS.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.macOS.UseCases.Authenticate.Reauthenticate;
using WorkSpacesClient.macOS.UseCases.Authenticate.SSOAuthentication;
using WorkSpacesClient.macOS.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.macOS.UseCases.ErrorUseCase;
using WorkSpacesClient.macOS.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.macOS.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.macOS.UseCases.ReconnectUseCase;
using WorkSpacesClient.macOS.UseCases.RegistrationManagementUseCase;
using WorkSpacesClient.macOS.UseCases.RegistrationUseCase;
using WorkSpacesClient.macOS.UseCases.SessionEndedUseCase;
using WorkSpacesClient.macOS.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.macOS.UseCases.StartupUseCase;
using WorkSpacesClient.macOS.UseCases.WarpDriveAuthenticationUseCase;
using Foundation;
using WorkSpacesClient.Common.UseCases.StartupUseCase;
using WorkSpacesClient.Common.UseCases.RegistrationUseCase;
using WorkSpacesClient.Common.UseCases.BeginPreSessionUseCase;
using WorkSpacesClient.Common.UseCases.ErrorUseCase;
using WorkSpacesClient.Common.UseCases.Authenticate;
using WorkSpacesClient.Common.UseCases.Authenticate.DeviceAuthentication;
using WorkSpacesClient.Common.UseCases.PrepareWorkspaceUseCase;
using WorkSpacesClient.Common.UseCases.SessionProvisionUseCase;
using WorkSpacesClient.Common.UseCases.SessionEndedUseCase;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.Common.UseCases.HighlanderHomerunUseCase;
using WorkSpacesClient.macOS.InSession.Router;
using WorkSpacesClient.macOS.Menu;
using WorkSpacesClient.Common.UseCases.MenuUseCase;
using WorkSpacesClient.Common.UseCases.MenuUseCase.MenuActions;
using WorkSpacesClient.macOS.UseCases.DesktopUpdateUseCase;
using WorkSpacesClient.Common.UseCases.DesktopUpdateUseCase;
using WorkSpacesClient.macOS.UseCases.ChangeLanguageUseCase;
using WorkSpacesClient.macOS.UseCases.HealthCheckUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.RebootUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.RebuildUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.ChangeComputeTypeUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.SwitchRunningModeUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.IncreaseVolumeSizeUseCase;
using WorkSpacesClient.macOS.UseCases.StreamingSettingsUseCase;
using WorkSpacesClient.macOS.UseCases.AboutWorkspaceUseCase;
using WorkSpacesClient.macOS.UseCases.KeySettingsUseCase;
using WorkSpacesClient.macOS.Infrastructure.Diagnostics;
using WorkSpacesClient.macOS.UseCases.ExternalSettingsUseCase;
using WorkSpacesClient.Common.UseCases.ExternalSettingsUseCase;
using WorkSpacesClient.Common.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.Common.UseCases.CommonInteractors;
using WorkSpacesClient.macOS.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.Common.UseCases.SmartCardPinUseCase;
using WorkSpacesClient.macOS.UseCases.ProxyUseCase;
using WorkSpacesClient.macOS.UseCases.DisplayWorkspaceStatusUseCase;
using WorkSpacesClient.Common.UseCases.DisplayWorkspaceStatusUseCase;
using WorkSpacesClient.macOS.UseCases.DesktopDeviceRedirectionUseCase;
using WorkSpacesClient.macOS.UseCases.EndPoolsSessionUseCase;
using WorkSpacesClient.macOS.UseCases.IdleDisconnectTimeout;
using WorkSpacesClient.Common.Helpers;
using WorkSpacesClient.Common.UseCases.AddInsUseCase;
using WorkSpacesClient.macOS.InSession.ProtocolAdapter;
using WorkSpacesClient.macOS.UseCases.AutoLogUploadUseCase;
using WorkSpacesClient.macOS.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.CommonGateways;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.UriSchemeUseCase;
using WorkSpacesClient.macOS.Util;

namespace WorkSpacesClient.macOS
{
    public class macOSBootstrap : BaseBootstrap
    {
        public macOSBootstrap()
        {
        }

        /// <summary>
        /// Registrations are grouped by use case, usually a router bound to its interface next to a
        /// view controller registered only under its own concrete type. A later registration for
        /// the same interface overrides an earlier one, so order within this method and against any
        /// base registrations decides which implementation wins.
        /// </summary>
        protected override void InitializeContainer(ContainerBuilder builder)
        {
            // Both services are single instances, so the device identity and time zone lookups are
            // shared by every component that resolves them.
            builder.RegisterType<macOSDevice>().As<IDevice>().SingleInstance();
            builder.RegisterType<macOSTimeZoneService>().As<ITimeZoneService>().SingleInstance();

            // Routers without a lifetime modifier are transient: each resolve, including each
            // constructor that depends on them, gets a separate instance.
            builder.RegisterType<StartupRouter>().As<IStartupRouter>();
            builder.RegisterType<ShellRouter>().As<IShellRouter>();

            builder.RegisterType<RegistrationRouter>().As<IRegistrationRouter>();
            // Registered without As, so it can be resolved only by its concrete type, not through
            // any interface.
            builder.RegisterType<RegistrationViewController>();

            builder.RegisterType<RegistrationManagementViewController>();

            builder.RegisterType<BeginPreSessionRouter>().As<IBeginPreSessionRouter>();
            builder.RegisterType<BeginPreSessionViewController>();

            builder.RegisterType<ErrorRouter>().As<IErrorRouter>();
            builder.RegisterType<ErrorViewController>();

            // ExternallyOwned means the container does not dispose these controllers when its
            // lifetime scope ends; whoever resolves one is responsible for its cleanup.
            builder.RegisterType<ReauthenticateViewController>().ExternallyOwned();
            builder.RegisterType<ReconnectViewController>();

            builder.RegisterType<WarpDriveAuthenticationViewController>().ExternallyOwned();

            builder.RegisterType<SSOAuthenticationViewController>().ExternallyOwned();

            builder.RegisterType<DeviceAuthenticationViewController>().ExternallyOwned();

            // The authenticate, prepare-workspace, session-provision and session-ended routers
            // share the same externally owned treatment as their view controllers, so router and
            // controller lifetimes are both managed outside the container.
            builder.RegisterType<AuthenticateRouter>().As<IAuthenticateRouter>().ExternallyOwned();

            builder.RegisterType<PrepareWorkspaceRouter>().As<IPrepareWorkspaceRouter>().ExternallyOwned();
            builder.RegisterType<PrepareWorkspaceViewController>().ExternallyOwned();

            builder.RegisterType<SessionProvisionRouter>().As<ISessionProvisionRouter>().ExternallyOwned();
            builder.RegisterType<SessionProvisionViewController>().ExternallyOwned();

            // The two protocol adapters are transient, giving each session its own adapter, while
            // the session factory that creates sessions is one shared instance.
            builder.RegisterType<PcoipProtocolAdapter>();
            builder.RegisterType<MacDcvProtocolAdapter>();
            builder.RegisterType<MacSessionFactory>().SingleInstance();

            builder.RegisterType<HighlanderHomerunRouter>().As<IHighlanderHomerunRouter>();
            builder.RegisterType<HighlanderHomerunViewController>();

            builder.RegisterType<SessionEndedRouter>().As<ISessionEndedRouter>().ExternallyOwned();
            builder.RegisterType<SessionEndedViewController>().ExternallyOwned();

            // A single RouterService is shared across the whole container.
            builder.RegisterType<RouterService>().SingleInstance();

            // One window manager instance serves all six interfaces, so window state, main-thread
            // dispatch and the disconnect, Ctrl+Alt+Delete and full-screen menu actions all act on
            // the same object; dropping SingleInstance would give each interface its own separate
            // manager.
            builder.RegisterType<MacOsWindowManager>()
                .As<IMacOsWindowManager>()
                .As<IWindowManager>()
                .As<IMainThread>()
                .As<IDisconnectWorkspaceMenuAction>()
                .As<ISendCtrlAltDeleteMenuAction>()
                .As<IToggleFullScreenMenuAction>()
                .SingleInstance();

            // AsSelf plus the interface lets callers ask for either the concrete DialogService or
            // IDialogService and receive the same shared instance.
            builder.RegisterType<DialogService>().AsSelf().As<IDialogService>().SingleInstance();
            // Properties are injected after construction, and allowing circular dependencies lets
            // this router and a service that depends back on it be wired without a constructor
            // cycle failing resolution.
            builder.RegisterType<InSessionRouter>().As<IInSessionRouter>().PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);

            // The menu is the single presenter output, so any menu update reaches the same menu
            // object.
            builder.RegisterType<WorkSpacesMenu>().As<IMenuPresenterOutput>().SingleInstance();
            builder.RegisterType<MenuRouter>().As<IMenuRouter>();

            // Fully qualified because another type with the same simple name is visible through
            // the imported namespaces.
            builder.RegisterType<WorkSpacesClient.macOS.UseCases.Authenticate.DeviceAuthentication.CertStoreGateway>().As<ICertStoreGateway>();

            // The interactor is shared, while its gateway and workers are transient and are built
            // fresh wherever they are resolved.
            builder.RegisterType<DesktopUpdateInteractor>().As<IDesktopUpdateInteractor>().SingleInstance();
            builder.RegisterType<DesktopUpdateGateway>().As<IDesktopUpdateGateway>();
            builder.RegisterType<DesktopUpdateWorker>().As<IDesktopUpdateWorker>();
            builder.RegisterType<DesktopUpdateNetworkWorker>().As<IDesktopUpdateNetworkWorker>();
            builder.RegisterType<DesktopUpdateInfoWorker>().As<IDesktopUpdateInfoWorker>();

            builder.RegisterType<HealthCheckViewController>();

            builder.RegisterType<RebootViewController>();
            builder.RegisterType<RebuildViewController>();

            builder.RegisterType<EndPoolsSessionViewController>();

            builder.RegisterType<WorkspaceInfoViewController>();

            builder.RegisterType<DesktopDeviceRedirectionViewController>();
            builder.RegisterType<DesktopDeviceRedirectionGateway>().As<IDesktopDeviceRedirectionGateway>();
            builder.RegisterType<ProxyViewController>();
            builder.RegisterType<DisplayWorkspaceStatusRouter>().As<IDisplayWorkspaceStatusRouter>().ExternallyOwned();
            builder.RegisterType<DisplayWorkspaceStatusViewController>().ExternallyOwned();

            builder.RegisterType<ChangeLanguageViewController>();
            builder.RegisterType<ChangeComputeTypeViewController>();
            builder.RegisterType<SwitchRunningModeViewController>();
            builder.RegisterType<SwitchRunningModeTransitionViewController>();
            builder.RegisterType<SwitchRunningModeRouter>().As<ISwitchRunningModeRouter>();
            builder.RegisterType<IncreaseVolumeSizeViewController>();
            builder.RegisterType<IncreaseVolumeSizeRouter>().As<IIncreaseVolumeSizeRouter>();
            builder.RegisterType<ConfirmationPageViewController>();
            builder.RegisterType<StreamingSettingsViewController>();
            builder.RegisterType<KeySettingsViewController>();
            builder.RegisterType<AboutWorkspaceViewController>();

            // One performance counter is shared so that all measurements accumulate in the same
            // object.
            builder.RegisterType<PerformanceCounter>().As<IPerformanceCounter>().SingleInstance();

            builder.RegisterType<MacExternalSettingsGateway>().As<IExternalSettingsGateway>();
            // Placeholder implementations for USB watching, thin-client and add-in handling are
            // bound as single instances so the common layer always has something to resolve on
            // macOS.
            builder.RegisterType<EmptyUsbDevicesWatcher>().As<IUsbDevicesWatcher>().SingleInstance();
            builder.RegisterType<DefaultThinClient>().As<IThinClient>().SingleInstance();

            builder.RegisterType<SmartCardPinRouter>().As<ISmartCardPinRouter>().ExternallyOwned();
            builder.RegisterType<SmartCardService>().SingleInstance();
            builder.RegisterType<PickCertView>();
            builder.RegisterType<PickCertViewController>();
            builder.RegisterType<SmartCardPinView>();
            builder.RegisterType<SmartCardPinViewController>();

            builder.RegisterType<IdleDisconnectTimeoutController>();

            builder.RegisterType<EmptyAddInsManager>().As<IAddInsManager>().SingleInstance();
            // The DCV factories and topology mapper are bound to the macOS ProtocolAdapter
            // interfaces by full name, separating them from any same-named interfaces in other
            // namespaces; each is one shared instance.
            builder.RegisterType<DcvAdapterFactory>().As<WorkSpacesClient.macOS.InSession.ProtocolAdapter.IDcvAdapterFactory>().SingleInstance();
            builder.RegisterType<DcvSessionFactory>().As<WorkSpacesClient.macOS.InSession.ProtocolAdapter.IDcvSessionFactory>().SingleInstance();
            builder.RegisterType<DcvConfigurationFactory>().As<WorkSpacesClient.macOS.InSession.ProtocolAdapter.IDcvConfigurationFactory>().SingleInstance();
            builder.RegisterType<TopologyMapper>().As<WorkSpacesClient.macOS.InSession.ProtocolAdapter.ITopologyMapper>().SingleInstance();
            builder.RegisterType<DcvAVPluginFactory>().As<WorkSpacesClient.macOS.InSession.ProtocolAdapter.IDcvAVPluginFactory>().SingleInstance();

            // Unlike the other view controllers, this one is a single instance, so every resolve
            // returns the same controller and its state persists.
            builder.RegisterType<AutoLogUploadViewController>().SingleInstance();

            builder.RegisterType<HttpClientMacAdapterFactory>().As<IHttpClientAdapterFactory>().SingleInstance();

            // The macOS device authentication interactor, HTTP adapter factory and data protector
            // are each shared single instances.
            builder.RegisterType<DeviceMacAuthenticationInteractor>().As<IDeviceAuthenticationInteractor>().SingleInstance();

            builder.RegisterType<SecureDataProtector>().As<ISecureDataProtector>().SingleInstance();
        }

        /// <summary>
        /// Each accessor resolves a concrete type straight from the container, so the returned
        /// object's lifetime follows however that type was registered.
        /// </summary>
        public StartupPresenter GetStartupPresenter() => _container.Resolve<StartupPresenter>();

        public UriSchemeGateway GetUriSchemeGateway() => _container.Resolve<UriSchemeGateway>();

        public CliGateway GetCliGateway() => _container.Resolve<CliGateway>();

        /// <summary>
        /// Exposes the raw container so code outside the composition root, such as the crash
        /// handler, can resolve services directly.
        /// </summary>
        public IContainer GetContainer()
        {
            return _container;
        }
    }
}
