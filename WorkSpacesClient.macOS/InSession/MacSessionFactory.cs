/*
 * Wires up an in-session remote-display protocol on macOS from a prepared PCoIP or DCV resource.
 * Each supported call resolves a protocol adapter from the Autofac lifetime scope and attaches a
 * metrics tracker to it. It then registers the adapter with the shared ProtocolManager and hands
 * input and topology handlers to the window manager. PCoIP gets keyboard and mouse handlers with
 * in-session keyboard handling on; DCV passes null for those and turns keyboard handling off. The
 * Highlander overloads and the DCV summary overload throw NotSupportedException.
 */
using System;
using Autofac;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.macOS.InSession.ProtocolAdapter;
using WorkSpacesClient.Common.InSession;
using WorkSpacesClient.macOS.InSession.Keyboard;
using WorkSpacesClient.macOS.InSession.Mouse;

namespace WorkSpacesClient.macOS.InSession
{
    public class MacSessionFactory : ISessionFactory
    {
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IMacOsWindowManager _windowManager;
        private readonly ProtocolManager _protocolManager;
        private readonly FocusEvent _focusEvent;

        public MacSessionFactory(ILifetimeScope lifetimeScope, IMacOsWindowManager windowManager, ProtocolManager protocolManager, FocusEvent focusEvent)
        {
            _lifetimeScope = lifetimeScope;
            _windowManager = windowManager;
            _protocolManager = protocolManager;
            _focusEvent = focusEvent;
            // The factory registers itself with the window manager during construction, so the
            // window manager holds a reference to it as soon as the factory is resolved.
            _windowManager.SetSessionFactory(this);
        }
        public void ConstructHighlanderSession(Common.Entity.PreparedHighlanderResource resource)
        {
            throw new NotSupportedException();
        }

        public void ConstructHighlanderSessionForAutoReconnect(Common.Entity.PreparedHighlanderResource resource)
        {
            throw new NotSupportedException();
        }

        public void ConstructHighlanderSession(Common.Entity.HighlanderResourceSummary resource)
        {
            throw new NotSupportedException();
        }

        public void ConstructHighlanderSession()
        {
            throw new NotSupportedException();
        }

        public void ConstructPcoipSession(Common.Entity.PreparedResource resource)
        {
            // A new adapter is resolved from the scope on each call, and it receives the resource
            // before it is registered as the active protocol.
            var protocolAdapter = _lifetimeScope.Resolve<PcoipProtocolAdapter>();
            protocolAdapter.SetResource(resource);

            // The tracker and adapter reference each other. This tracker is created directly,
            // while the DCV path resolves its tracker from the scope.
            var metricsTracker = new InSessionMetricTracker();
            metricsTracker.SetAdapter(protocolAdapter);
            protocolAdapter.SetMetricsTracker(metricsTracker);

            // The adapter becomes the active protocol before the window manager is given the
            // handlers that send input to it.
            _protocolManager.SetProtocol(protocolAdapter);
            _windowManager.InSessionKeyboardHandlingEnabled = true;

            var topologyChangedHandler = new TopologyChangedHandler(_windowManager, protocolAdapter);
            // The scan-code handler is wrapped by the sync handler, which also receives the focus
            // event. The same sync handler instance is then wrapped by KeyboardHandler and also
            // passed to SetupInsession on its own.
            var osKeyboardHandler = new MacOSKeyboardSyncHandler(
                new MacOSScanCodeKeyboardHandler(protocolAdapter),
                protocolAdapter,
                _windowManager,
                _focusEvent);

            var keyboardHandler = new KeyboardHandler(osKeyboardHandler, _windowManager);
            var mouseHandler = new MouseEventHandler(protocolAdapter, _windowManager);
            _windowManager.SetupInsession(keyboardHandler, mouseHandler, topologyChangedHandler, osKeyboardHandler);
        }

        public void ConstructDcvSession(Common.Entity.DcvResourceSummary dcvResource)
        {
            throw new NotSupportedException();
        }

        public void ConstructDcvSession(Common.Entity.PreparedDcvResource dcvResource)
        {
            var protocolAdapter = _lifetimeScope.Resolve<MacDcvProtocolAdapter>();
            protocolAdapter.BrokerResource = dcvResource;

            // Unlike the PCoIP path, the tracker and its performance counter both come from the
            // lifetime scope, and the tracker is set through a property rather than a method.
            var metricsTracker = _lifetimeScope.Resolve<IInSessionMetricTracker>();
            metricsTracker.SetAdapter(protocolAdapter);

            var metricsCounter = _lifetimeScope.Resolve<Common.Infrastructure.Diagnostics.IPerformanceCounter>();
            metricsTracker.SetPerformaceCounter(metricsCounter);


            protocolAdapter.MetricTracker = metricsTracker;

            _protocolManager.SetProtocol(protocolAdapter);
            _windowManager.InSessionKeyboardHandlingEnabled = false;

            var topologyChangedHandler = new TopologyChangedHandler(_windowManager, protocolAdapter);
            // Only the topology handler is supplied. Keyboard, mouse and OS keyboard handlers are
            // null, which matches keyboard handling being disabled just above.
            _windowManager.SetupInsession(null, null, topologyChangedHandler, null);
        }
    }
}
