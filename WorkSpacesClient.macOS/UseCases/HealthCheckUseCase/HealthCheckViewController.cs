/*
 * Shows the outcome of a network health check as one line of text and one icon for each check. The
 * presenter calls SetRegion and SetIsStreaming, then SetStatuses, which stores the list and
 * redraws on the main thread. ViewWillAppear resets each row to its in-progress text, and
 * ViewDidAppear applies any statuses that arrived earlier. A status's position in the list is cast
 * to HealthCheckName, and that value picks the entry from five parallel string tables and the text
 * field and icon to update. Region and IsStreaming are static, so every instance of this
 * controller shares them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using WorkSpacesClient.Common.UseCases.CommonGateways.HttpClientWorker;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using AppKit;
using CoreGraphics;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.macOS.UI.Constant;
using LocalizedStrings = WorkSpacesClient.Common.Services.Localization.LocalizedStrings;

namespace WorkSpacesClient.macOS.UseCases.HealthCheckUseCase;

using WorkSpacesClient.Common.Infrastructure;

[Register("HealthCheckViewController")]
public class HealthCheckViewController : BaseViewController<IHealthCheckPresenterInput>,
    IHealthCheckPresenterOutput
{
    /// <summary>
    /// Entry i is the result for the check whose HealthCheckName value is i; this stays null until
    /// SetStatuses runs, and LoadStatuses then draws nothing.
    /// </summary>
    private List<HealthCheckResultType> _statuses;
    /// <summary>
    /// The port values are formatted into the TCP and UDP messages; WSP_PORT appears only as an
    /// argument for the FailureWithTcp and FailureWithUdp warning texts.
    /// </summary>
    private const string PORT_TCP = "4172";
    private const string PORT_UDP = "4172";
    private const string WSP_PORT = "4195";

    /// <summary>
    /// Built from the matching arrays in Initialize and indexed by (int)HealthCheckName, so every
    /// list must keep the enum's order.
    /// </summary>
    private List<string> _inProgressStrings;
    private List<string> _successStrings;
    private List<string> _failureStrings;
    private List<string> _warningStrings;
    private List<string> _unavailableStrings;
    public override string Title =>
        LocalizedStrings.NETWORK_DIALOG;

    /// <summary>
    /// Static, so a region set through one instance shows in all of them; it is passed to
    /// string.Format as argument {0}.
    /// </summary>
    public static string Region { get; private set; }
    /// <summary>
    /// Static as well; when true, LoadStatuses shrinks the dialog to a single row, and the
    /// RoundTripTime result is routed to the Network row.
    /// </summary>
    public static bool IsStreaming { get; private set; }


    /// <summary>
    /// Passed as format argument {1} for the success, warning and failure texts, so it must be set
    /// before statuses are drawn to appear in them.
    /// </summary>
    public string RoundTripTime { get; set; }
    /// <summary>
    /// Compared with the text of DCVEndpointGatewayType.AGA; the routed-through note is added only
    /// while streaming.
    /// </summary>
    public string DcvConnectionGatewayType { get; set; }

    /// <summary>
    /// Declaration order is the contract: the values 0 to 5 index the six-entry string tables and
    /// the status list, and General (6) has no table entry, so LoadStatuses skips it.
    /// </summary>
    private enum HealthCheckName
    {
        Network,
        Internet,
        WorkSpaces,
        Tcp,
        Udp,
        RoundTripTime,
        General
    }

    /// <summary>
    /// Each TCP and UDP entry is formatted with its port once, when the controller is built; the
    /// other entries stay as format strings until they are drawn.
    /// </summary>
    private string[] _inProgressStringsData =
    {
        LocalizedStrings.CONNECTION_IN_PROGRESS_NETWORK,
        LocalizedStrings.CONNECTION_IN_PROGRESS_INTERNET,
        LocalizedStrings.CONNECTION_IN_PROGRESS_WORKSPACES,
        string.Format(LocalizedStrings.CONNECTION_IN_PROGRESS_TCP, PORT_TCP),
        string.Format(LocalizedStrings.CONNECTION_IN_PROGRESS_UDP, PORT_UDP),
        LocalizedStrings.CONNECTION_IN_PROGRESS_ROUND_TRIP_TIME,
    };

    private string[] _successStringsData =
    {
        LocalizedStrings.CONNECTION_SUCCESS_NETWORK,
        LocalizedStrings.CONNECTION_SUCCESS_INTERNET,
        LocalizedStrings.CONNECTION_SUCCESS_WORKSPACES,
        string.Format(LocalizedStrings.CONNECTION_SUCCESS_TCP, PORT_TCP),
        string.Format(LocalizedStrings.CONNECTION_SUCCESS_UDP, PORT_UDP),
        LocalizedStrings.CONNECTION_SUCCESS_ROUND_TRIP_TIME,
    };

    private string[] _failureStringsData =
    {
        LocalizedStrings.NO_CONNECTION_NETWORK,
        LocalizedStrings.NO_CONNECTION_INTERNET,
        LocalizedStrings.NO_CONNECTION_WORKSPACES,
        string.Format(LocalizedStrings.NO_CONNECTION_TCP, PORT_TCP),
        string.Format(LocalizedStrings.NO_CONNECTION_UDP, PORT_UDP),
        LocalizedStrings.NO_CONNECTION_ROUND_TRIP_TIME,
    };

    /// <summary>
    /// Only the TCP, UDP and round-trip rows have warning text; string.Format throws
    /// ArgumentNullException on a null format, so a Warning, FailureWithTcp or FailureWithUdp
    /// result for the first three checks throws.
    /// </summary>
    private string[] _warningStringsData =
    {
        null,
        null,
        null,
        LocalizedStrings.NO_CONNECTION_ONE_PROTOCOL_TCP,
        LocalizedStrings.NO_CONNECTION_ONE_PROTOCOL_UDP,
        LocalizedStrings.NO_CONNECTION_WARNING_ROUND_TRIP_TIME,
    };

    private string[] _unavailableStringsData =
    {
        LocalizedStrings.CONNECTION_UNAVAILABLE_NETWORK,
        LocalizedStrings.CONNECTION_UNAVAILABLE_INTERNET,
        LocalizedStrings.CONNECTION_UNAVAILABLE_WORKSPACES,
        string.Format(LocalizedStrings.CONNECTION_UNAVAILABLE_TCP, PORT_TCP),
        string.Format(LocalizedStrings.CONNECTION_UNAVAILABLE_UDP, PORT_UDP),
        LocalizedStrings.CONNECTION_UNAVAILABLE_ROUND_TRIP_TIME
    };

    /// <summary>
    /// All three constructors call Initialize, so the lists exist however the controller is
    /// created.
    /// </summary>
    public HealthCheckViewController(NativeHandle handle) : base(handle)
    {
        Initialize();
    }

    [Export("initWithCoder:")]
    public HealthCheckViewController(NSCoder coder) : base(coder)
    {
        Initialize();
    }

    /// <summary>
    /// Loads the nib named HealthCheckView from the main bundle.
    /// </summary>
    public HealthCheckViewController() : base("HealthCheckView", NSBundle.MainBundle)
    {
        Initialize();
    }

    /// <summary>
    /// Each instance gets its own lists copied from the arrays, so changing a list does not change
    /// the arrays.
    /// </summary>
    private void Initialize()
    {
        _inProgressStrings = new List<string>(_inProgressStringsData);
        _successStrings = new List<string>(_successStringsData);
        _failureStrings = new List<string>(_failureStringsData);
        _warningStrings = new List<string>(_warningStringsData);
        _unavailableStrings = new List<string>(_unavailableStringsData);
    }

    /// <summary>
    /// Returns an already-completed task, so awaiting it does no work.
    /// </summary>
    public Task InitializeAsync(ProxySettings proxySettings)
    {
        return Task.CompletedTask;
    }
    
    /// <summary>
    /// Resets every row to its in-progress text in the neutral color before any results arrive, so
    /// a reopened dialog shows no stale results.
    /// </summary>
    public override void ViewWillAppear()
    {
        base.ViewWillAppear();

        NetworkHorizontalLine.FillColor = Style.SEPARATOR_COLOR;
        NetworkHorizontalLine.BorderWidth = 0;
        InternetHorizontalLine.FillColor = Style.SEPARATOR_COLOR;
        InternetHorizontalLine.BorderWidth = 0;
        WorkSpacesHorizontalLine.FillColor = Style.SEPARATOR_COLOR;
        WorkSpacesHorizontalLine.BorderWidth = 0;
        TcpHorizontalLine.FillColor = Style.SEPARATOR_COLOR;
        TcpHorizontalLine.BorderWidth = 0;
        UdpHorizontalLine.FillColor = Style.SEPARATOR_COLOR;
        UdpHorizontalLine.BorderWidth = 0;
        
        // An AppKit view has no layer until WantsLayer is set, so this line must come before the
        // background color is written to Layer.
        View.WantsLayer = true;
        View.Layer.BackgroundColor = Style.NETWORK_CHECK_BACKGROUND.CGColor;

        NetworkCheck.StringValue = LocalizedStrings.CONNECTION_IN_PROGRESS_NETWORK;
        NetworkCheck.TextColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
        InternetCheck.StringValue = LocalizedStrings.CONNECTION_IN_PROGRESS_INTERNET;
        InternetCheck.TextColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
        WorkSpacesCheck.StringValue = LocalizedStrings.CONNECTION_IN_PROGRESS_WORKSPACES;
        WorkSpacesCheck.TextColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
        TcpCheck.StringValue = string.Format(LocalizedStrings.CONNECTION_IN_PROGRESS_TCP, PORT_TCP);
        TcpCheck.TextColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
        UdpCheck.StringValue = string.Format(LocalizedStrings.CONNECTION_IN_PROGRESS_UDP, PORT_UDP);
        UdpCheck.TextColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
        RoundTripTimeCheck.StringValue = LocalizedStrings.CONNECTION_IN_PROGRESS_ROUND_TRIP_TIME;
        RoundTripTimeCheck.TextColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
    }

    /// <summary>
    /// Making the text selectable lets the user select and copy the status lines; LoadStatuses then
    /// draws any results that arrived before the view appeared.
    /// </summary>
    public override void ViewDidAppear()
    {
        base.ViewDidAppear();
        
        InternetCheck.Selectable = true;
        NetworkCheck.Selectable = true;
        RoundTripTimeCheck.Selectable = true;
        TcpCheck.Selectable = true;
        UdpCheck.Selectable = true;
        WorkSpacesCheck.Selectable = true;
        
        LoadStatuses();
    }

    /// <summary>
    /// Runs from ViewDidAppear and, through SetStatuses, on the main thread; the streaming branch
    /// reads View.Window, so the view must already be in a window.
    /// </summary>
    void LoadStatuses()
    {
        if (IsStreaming)
        {
            CGRect existingFrame = View.Window.Frame;
            View.AutoresizingMask = default;
            int newWidth = 402;
            int newHeight = 120;
            InternetCheck.Hidden = true;
            WorkSpacesCheck.Hidden = true;
            TcpCheck.Hidden = true;
            UdpCheck.Hidden = true;
            RoundTripTimeCheck.Hidden = true;
            InternetCheckIcon.Hidden = true;
            WorkSpacesCheckIcon.Hidden = true;
            TcpCheckIcon.Hidden = true;
            UdpCheckIcon.Hidden = true;
            RoundTripTimeCheckIcon.Hidden = true;
            // Keeping the frame's origin pins the window's bottom-left corner, since AppKit frames
            // start there, so the new 402 by 120 size moves the top edge.
            CGRect newRect = new CGRect(existingFrame.Location, new CGSize(newWidth, newHeight));
            View.Window.SetFrame(newRect, true, false);
        }

        if (_statuses != null)
        {
            for (int i = 0; i < _statuses.Count; i++)
            {
                // Index 6 casts to General, which has no string and no row of its own, so it is
                // skipped.
                if (!((HealthCheckName)i).Equals(HealthCheckName.General))
                {
                    LoadStatusStringAndIcon(_statuses[i], (HealthCheckName)i);
                }
            }
        }
    }

    /// <summary>
    /// Picks the text, icon and color for one row, then writes them to that row's field and icon.
    /// Region and RoundTripTime go in as arguments {0} and {1}, and each string uses only the
    /// placeholders it contains. For example, Success at index 3 takes _successStrings[3], whose
    /// port was filled in at construction, and shows Success.pdf. A result type that matches none
    /// of the named branches falls through to the failure text and Error.pdf.
    /// </summary>
    void LoadStatusStringAndIcon(HealthCheckResultType healthCheckResultType, HealthCheckName healthCheckName)
    {
        string status;
        string icon;
        NSColor textColor;
        if (healthCheckResultType.Equals(HealthCheckResultType.Success))
        {
            status = string.Format(_successStrings[(int)healthCheckName], Region, RoundTripTime);
            icon = "Success.pdf";
            textColor = Style.KNOWN_HEALTH_CHECK_TEXT_COLOR;
        }
        else if (healthCheckResultType.Equals(HealthCheckResultType.Idle))
        {
            // Idle and Unavailable rows keep the neutral text color and the Empty.png icon, the
            // same look that ViewWillAppear gives to rows still running.
            status = string.Format(_inProgressStrings[(int)healthCheckName], Region);
            icon = "Empty.png";
            textColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
        }
        else if (healthCheckResultType.Equals(HealthCheckResultType.Warning))
        {
            status = string.Format(_warningStrings[(int)healthCheckName], Region, RoundTripTime);
            icon = "Warning.pdf";
            textColor = Style.KNOWN_HEALTH_CHECK_TEXT_COLOR;
        }
        else if (healthCheckResultType.Equals(HealthCheckResultType.Unavailable))
        {
            status = string.Format(_unavailableStrings[(int)healthCheckName], Region);
            icon = "Empty.png";
            textColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
        }
        else if (healthCheckResultType.Equals(HealthCheckResultType.FailureWithTcp))
        {
            // For a TCP-only failure the warning text gets PORT_TCP as {0} and WSP_PORT as {1};
            // the UDP branch below passes WSP_PORT first and PORT_UDP second.
            status = string.Format(_warningStrings[(int)healthCheckName], PORT_TCP, WSP_PORT);
            icon = "Warning.pdf";
            textColor = Style.KNOWN_HEALTH_CHECK_TEXT_COLOR;
        }
        else if (healthCheckResultType.Equals(HealthCheckResultType.FailureWithUdp))
        {
            status = string.Format(_warningStrings[(int)healthCheckName], WSP_PORT, PORT_UDP);
            icon = "Warning.pdf";
            textColor = Style.KNOWN_HEALTH_CHECK_TEXT_COLOR;
        }
        else
        {
            status = string.Format(_failureStrings[(int)healthCheckName], Region, RoundTripTime);
            icon = "Error.pdf";
            textColor = Style.KNOWN_HEALTH_CHECK_TEXT_COLOR;
        }

        if (IsStreaming)
        {
            if (DcvConnectionGatewayType == DCVEndpointGatewayType.AGA.ToString())
            {
                status = $"{status} {LocalizedStrings.CONNECTION_ROUTED_THROUGH_AGA}";
            }
        }
        
        // While streaming, the RoundTripTime result resolves to the Network outlets; it has index
        // 5, so it runs after index 0 and overwrites the Network text.
        NSTextField textField = GetTextField(healthCheckName);
        NSImageView imageView = GetImageView(healthCheckName);
        textField.StringValue = status;
        imageView.Image = NSImage.ImageNamed(icon);
        // The accessibility text is the icon's base name followed by the status, for example
        // "Warning, " plus the message.
        imageView.Image.AccessibilityDescription = icon.Split(".")[0] + ", " + status;
        textField.TextColor = textColor;
    }

    /// <summary>
    /// Only RoundTripTime and General reach the fallback at the end, and that fallback depends on
    /// IsStreaming; GetImageView below uses the same mapping, so the two must stay in step.
    /// </summary>
    NSTextField GetTextField(HealthCheckName healthCheckName)
    {
        if (healthCheckName.Equals(HealthCheckName.Network))
        {
            return NetworkCheck;
        }

        if (healthCheckName.Equals(HealthCheckName.Internet))
        {
            return InternetCheck;
        }

        if (healthCheckName.Equals(HealthCheckName.WorkSpaces))
        {
            return WorkSpacesCheck;
        }

        if (healthCheckName.Equals(HealthCheckName.Tcp))
        {
            return TcpCheck;
        }

        if (healthCheckName.Equals(HealthCheckName.Udp))
        {
            return UdpCheck;
        }

        if (IsStreaming)
        {
            return NetworkCheck;
        }

        return RoundTripTimeCheck;
    }

    NSImageView GetImageView(HealthCheckName healthCheckName)
    {
        if (healthCheckName.Equals(HealthCheckName.Network))
        {
            return NetworkCheckIcon;
        }

        if (healthCheckName.Equals(HealthCheckName.Internet))
        {
            return InternetCheckIcon;
        }

        if (healthCheckName.Equals(HealthCheckName.WorkSpaces))
        {
            return WorkSpacesCheckIcon;
        }

        if (healthCheckName.Equals(HealthCheckName.Tcp))
        {
            return TcpCheckIcon;
        }

        if (healthCheckName.Equals(HealthCheckName.Udp))
        {
            return UdpCheckIcon;
        }

        if (IsStreaming)
        {
            return NetworkCheckIcon;
        }

        return RoundTripTimeCheckIcon;
    }

    /// <summary>
    /// ShowErrorWithRetry, ShowErrorWithoutRetry, SetMessagingAssets and SetIsAuthenticated have
    /// empty bodies, so calling them has no visible effect.
    /// </summary>
    public void ShowErrorWithRetry(string localizedMessage)
    {
    }

    public void ShowErrorWithoutRetry(string localizedMessage)
    {
    }


    public override void ViewWillDisappear()
    {
        base.ViewWillDisappear();
    }
    
    /// <summary>
    /// _statuses is set on the calling thread, and the redraw is sent to the main thread because
    /// AppKit views are updated there.
    /// </summary>
    public void SetStatuses(List<HealthCheckResultType> statuses)
    {
        _statuses = statuses;
        NSApplication.SharedApplication.InvokeOnMainThread(LoadStatuses);
    }

    /// <summary>
    /// Writes the shared static Region, which the next redraw formats into the row texts.
    /// </summary>
    public void SetRegion(string LocalizedRegion)
    {
        Region = LocalizedRegion;
    }

    public void SetMessagingAssets(string messagingDescription, string cssEndpoint)
    {
        
    }

    /// <summary>
    /// LoadStatuses and the outlet fallbacks read this, so it must be set before SetStatuses for
    /// the streaming layout to apply.
    /// </summary>
    public void SetIsStreaming(bool isStreaming)
    {
        IsStreaming = isStreaming;
    }

    public void SetIsAuthenticated(bool isAuthenticated)
    {
    }

    #region View


    /// <summary>
    /// Casts the base view, so a view of any other class makes this property throw
    /// InvalidCastException.
    /// </summary>
    public new HealthCheckView View => (HealthCheckView)base.View;

    #endregion

    /// <summary>
    /// The outlets are connected when the nib loads and stay null before that.
    /// </summary>
    [Outlet]
    private NSTextField InternetCheck { get; set; }

    [Outlet]
    private NSImageView InternetCheckIcon { get; set; }

    [Outlet]
    private NSBox InternetHorizontalLine { get; set; }

    [Outlet]
    private NSTextField NetworkCheck { get; set; }

    [Outlet]
    private NSImageView NetworkCheckIcon { get; set; }

    [Outlet]
    private NSBox NetworkHorizontalLine { get; set; }

    [Outlet]
    private NSTextField RoundTripTimeCheck { get; set; }

    [Outlet]
    private NSImageView RoundTripTimeCheckIcon { get; set; }

    [Outlet]
    private NSTextField TcpCheck { get; set; }

    [Outlet]
    private NSImageView TcpCheckIcon { get; set; }

    [Outlet]
    private NSBox TcpHorizontalLine { get; set; }

    [Outlet]
    private NSTextField UdpCheck { get; set; }

    [Outlet]
    private NSImageView UdpCheckIcon { get; set; }

    [Outlet]
    private NSBox UdpHorizontalLine { get; set; }

    [Outlet]
    private NSTextField WorkSpacesCheck { get; set; }

    [Outlet]
    private NSImageView WorkSpacesCheckIcon { get; set; }

    [Outlet]
    private NSBox WorkSpacesHorizontalLine { get; set; }

    /// <summary>
    /// Each outlet is disposed only if set and is then cleared, so a second call does nothing.
    /// </summary>
    void ReleaseDesignerOutlets()
    {
        if (InternetCheck != null)
        {
            InternetCheck.Dispose();
            InternetCheck = null;
        }

        if (InternetCheckIcon != null)
        {
            InternetCheckIcon.Dispose();
            InternetCheckIcon = null;
        }

        if (NetworkCheck != null)
        {
            NetworkCheck.Dispose();
            NetworkCheck = null;
        }

        if (NetworkCheckIcon != null)
        {
            NetworkCheckIcon.Dispose();
            NetworkCheckIcon = null;
        }

        if (RoundTripTimeCheck != null)
        {
            RoundTripTimeCheck.Dispose();
            RoundTripTimeCheck = null;
        }

        if (RoundTripTimeCheckIcon != null)
        {
            RoundTripTimeCheckIcon.Dispose();
            RoundTripTimeCheckIcon = null;
        }

        if (TcpCheck != null)
        {
            TcpCheck.Dispose();
            TcpCheck = null;
        }

        if (TcpCheckIcon != null)
        {
            TcpCheckIcon.Dispose();
            TcpCheckIcon = null;
        }

        if (UdpCheck != null)
        {
            UdpCheck.Dispose();
            UdpCheck = null;
        }

        if (UdpCheckIcon != null)
        {
            UdpCheckIcon.Dispose();
            UdpCheckIcon = null;
        }

        if (WorkSpacesCheck != null)
        {
            WorkSpacesCheck.Dispose();
            WorkSpacesCheck = null;
        }

        if (WorkSpacesCheckIcon != null)
        {
            WorkSpacesCheckIcon.Dispose();
            WorkSpacesCheckIcon = null;
        }

        if (NetworkHorizontalLine != null)
        {
            NetworkHorizontalLine.Dispose();
            NetworkHorizontalLine = null;
        }

        if (InternetHorizontalLine != null)
        {
            InternetHorizontalLine.Dispose();
            InternetHorizontalLine = null;
        }

        if (WorkSpacesHorizontalLine != null)
        {
            WorkSpacesHorizontalLine.Dispose();
            WorkSpacesHorizontalLine = null;
        }

        if (TcpHorizontalLine != null)
        {
            TcpHorizontalLine.Dispose();
            TcpHorizontalLine = null;
        }

        if (UdpHorizontalLine != null)
        {
            UdpHorizontalLine.Dispose();
            UdpHorizontalLine = null;
        }
    }
}
