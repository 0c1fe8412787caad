/*
 * A platform window that shows one head of a session. The window manager reads its location, DPI
 * and position, gives it frame buffers and dirty areas, and toggles its transition and reconnect
 * overlay views. It keeps three rectangles: the agent-perceived area set from the retrieved
 * topology, the local area last read by the manager, and the image size.
 */
using System.Drawing;

namespace WorkSpacesClient.Common.WindowManager
{
    public interface IStreamingWindow
    {
        Rectangle AgentPerceivedWindowDimensions { get; set; }

        Rectangle LocalCachedWindowDimensions { get; set; }

        Rectangle LocalImageDimension { get; set; }

        bool IsPrimary { get; set; }

        ScreenRotation Rotation { get; set; }

        void SetTransitionViewText(string text);

        void SetTrasitionViewVisbility(bool visibility);

        void CloseInsessionTransitionView();

        void UpdateInSessionTransitionViewMessage(string message);

        void CloseWindow();

        void EnterFullScreen(LocalScreen screen);

        void ExitFullScreen();

        DoubleRectangle GetLocation();

        WindowPosition GetPosition();

        void SetPosition(WindowPosition windowPosition);

        void ShowOverlayScreen();

        void HideOverlayScreen();

        void ResetImageSource();

        void SetImageBuffer(IntPtr intptr);

        IntPtr GetImagePointer();

        void SetDrawingAreaSize(int width, int height);

        void UpdateDirtyArea(Rectangle? dirtyRectangle);

        double GetXDpi();

        double GetYDpi();
    }
}
