/*
 * Declares the in-session window contract: teardown, quiet disconnect and reconnect hooks,
 * full-screen modes, saving and checking window positions, topology exchange with the protocol,
 * per-index window sizing, image buffers and screen refresh, and setting or removing a
 * Ctrl+Alt+Del handler. The session factory is supplied through a setter rather than at
 * construction.
 */
using System.Drawing;
using WorkSpacesClient.Common.Protocol;
using WorkSpacesClient.Common.WindowManager;

namespace WorkSpacesClient.Common.InSession
{
    public interface IWindowManager
    {
        void SetSessionFactory(ISessionFactory sessionFactory);

        bool Exit();

        void CloseInSession(DisconnectReason reason, string reasonDetails);

        void DisconnectComplete();

        void DisconnectQuietly();

        void OnStreamingStarted();

        void BeginReconnectSession();

        void EndReconnectSession();

        void EnterFullScreenMode(bool forceTopologyChange);

        void EnterFullScreenSingleMonitorMode();

        void CloseWindow(IStreamingWindow window);

        void SaveWindowPosition();

        bool IsPositionValid(List<Rectangle> screens, Rectangle position, bool mustBeFullyVisible);

        int GetInsessionWindowCount();

        bool IsHighDpiStreamingMode();

        List<Topology> GetProtocolTopologies();

        /// <summary>
        /// TopologyChangedHandler compares successive results of this call to decide whether to
        /// request a new topology.
        /// </summary>
        List<Topology> GetPlatformWindowLocations();

        void RealignWindowOrderBasedOnRetrievedTopologies(List<Topology> topologies);

        Rectangle GetBoundingRectangle();

        void SetAgentPerceivedWindowDimension(int index, Rectangle dimension);

        void UpdateWindowViewSize(int index, Rectangle size);

        IntPtr GetImageBuffer(int index);

        void RefreshScreen(int index, Rectangle dirtyArea);

        void SetCtrlAltDelHandler(Action handler);

        void DeleteCtrlAltDelHandler();
    }
}
