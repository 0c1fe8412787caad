using System.Drawing;
using AppKit;
using CoreGraphics;
using WorkSpacesClient.macOS.InSession.Mouse;

namespace WorkSpacesClient.macOS.InSession.InSessionVC;

/// <summary>
/// Interface abstraction for NSView to enable unit testing
/// </summary>
public interface IStreamingView : IDisposable
{
    /// <summary>
    /// Gets or sets the bounds of the streaming view.
    /// </summary>
    CGRect Bounds { get; set; }

    /// <summary>
    /// Gets or sets the frame of the streaming view.
    /// </summary>
    CGRect Frame { get; set; }

    /// <summary>
    /// Gets or sets the pointer to the native view implementation.
    /// </summary>
    nint Ptr { get; set; }

    /// <summary>
    /// Gets or sets the dimensions of the window as perceived by the agent.
    /// </summary>
    Rectangle AgentPerceivedWindowDimensions { get; set; }

    /// <summary>
    /// Gets or sets the local image dimensions.
    /// </summary>
    System.Drawing.Rectangle LocalImageDimension { get; set; }

    /// <summary>
    /// Gets or sets the mouse event handler for the streaming view.
    /// </summary>
    MouseEventHandler MouseEventHandler { get; set; }

    /// <summary>
    /// Gets or sets the overlay view.
    /// </summary>
    OverlayView OverlayView { get; set; }

    /// <summary>
    /// Gets or sets the current cursor for the view.
    /// </summary>
    NSCursor Cursor { get; set; }

    /// <summary>
    /// Updates the view layout or properties.
    /// </summary>
    void Update();

    /// <summary>
    /// Draws the streaming view content.
    /// </summary>
    void Draw();

    /// <summary>
    /// Adds a subview to the streaming view.
    /// </summary>
    /// <param name="overlayView">The subview to add.</param>
    void AddSubview(NSView overlayView);

    /// <summary>
    /// Hides the streaming view.
    /// </summary>
    void HideView();

    /// <summary>
    /// Shows the streaming view.
    /// </summary>
    void ShowView();
}
