/*
 * Fills the workspace information dialog from a WorkspaceInfoDto passed in through
 * SetWorkspaceInfo, and reports errors as a sheet on the dialog's window. ViewWillAppear sets the
 * static label texts, while SetWorkspaceInfo writes the values and picks one of two layouts by
 * protocol: DCV shows session IDs, an optional terms link and a network-health row built by
 * UpdateNetworkStatus, while any other protocol hides the session and network rows and shows
 * PCoIP. Outlets come from the WorkspaceInfoView nib, so every method that touches them needs the
 * view loaded first.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;
using ObjCRuntime;
using WorkSpacesClient.Common.Entity;
using WorkSpacesClient.Common.Services.Localization;
using WorkSpacesClient.Common.UseCases.HealthCheckUseCase;
using WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase;
using WorkSpacesClient.macOS.Infrastructure;
using WorkSpacesClient.macOS.UI;
using WorkSpacesClient.macOS.UI.Constant;
using StatusColor = WorkSpacesClient.Common.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase.StatusColor;

namespace WorkSpacesClient.macOS.UseCases.SelfServiceUseCase.WorkspaceInfoUseCase
{
    /// <summary>
    /// Output side of the workspace info use case: the presenter calls its interface methods, and
    /// CloseClickAction lets the Close button end the dialog.
    /// </summary>
    [Register("WorkspaceInfoViewController")]
    public class WorkspaceInfoViewController : BaseViewController<IWorkspaceInfoPresenterInput>, IWorkspaceInfoPresenterOutput
    {
        /// <summary>
        /// Link-styled button shown only for DCV workspaces with a non-empty terms URL; clicking it
        /// opens that URL.
        /// </summary>
        [Outlet]
        private NSButton BELLATIAServiceTerms { get; set; }
        
        [Outlet]
        private NSButton CloseButton { get; set; }

        [Outlet]
        private NSTextField ComputeTypeLabel { get; set; }

        [Outlet]
        private NSTextField ComputeTypeValue { get; set; }

        [Outlet]
        private NSTextField IdLabel { get; set; }

        /// <summary>
        /// A text view rather than a field, so the workspace ID is written through Value instead of
        /// StringValue.
        /// </summary>
        [Outlet]
        private NSTextView IdText { get; set; }

        [Outlet]
        private NSTextField IpLabel { get; set; }

        /// <summary>
        /// Second address line; it shows text only when neither address is "N/A".
        /// </summary>
        [Outlet]
        private NSTextField Ipv6Value { get; set; }

        [Outlet]
        private NSTextField IpValue { get; set; }

        /// <summary>
        /// Icon of the network row, hidden for non-DCV workspaces; its accessibility description
        /// repeats the row's message.
        /// </summary>
        [Outlet]
        private NSImageView NetworkCheckIcon { get; set; }

        [Outlet]
        private NSTextField NetworkLabel { get; set; }

        [Outlet]
        private NSTextField NetworkValue { get; set; }

        [Outlet]
        private NSTextField ProtocolLabel { get; set; }
        
        [Outlet]
        private NSTextField ProtocolValue { get; set; }

        [Outlet]
        private NSTextField RegCodeLabel { get; set; }

        [Outlet]
        private NSTextField RegCodeValue { get; set; }

        [Outlet]
        private NSTextField RegionLabel { get; set; }

        [Outlet]
        private NSTextField RegionValue { get; set; }
        
        /// <summary>
        /// Holds one session ID per line and is filled only for DCV.
        /// </summary>
        [Outlet]
        private NSTextView SessionIds { get; set; }
        
        [Outlet]
        private NSTextField SessionIdsLabel { get; set; }
        
        /// <summary>
        /// Scroll view around SessionIds; hiding it hides the whole list.
        /// </summary>
        [Outlet]
        private NSScrollView SessionIdsView { get; set; }

        [Outlet]
        private NSTextField StatusLabel { get; set; }

        /// <summary>
        /// Its text colour follows the DTO's status colour for the two colours handled in
        /// SetWorkspaceInfo.
        /// </summary>
        [Outlet]
        private NSTextField StatusValue { get; set; }

        [Outlet]
        private NSTextField UsernameLabel { get; set; }

        [Outlet]
        private NSTextField UsernameValue { get; set; }

        [Outlet]
        private NSTextField WorkspaceNameLabel { get; set; }

        [Outlet]
        private NSTextField WorkspaceNameValue { get; set; }
        
        /// <summary>
        /// UpdateNetworkStatus passes both region and round-trip time to the success, warning and
        /// failure strings, and only the region to the in-progress and unavailable strings.
        /// </summary>
        private readonly string HealthCheckInProgressString =
            LocalizedStrings.CONNECTION_IN_PROGRESS_ROUND_TRIP_TIME;

        private readonly string HealthCheckFailureString = LocalizedStrings.NO_CONNECTION_ROUND_TRIP_TIME;

        private readonly string HealthCheckSuccessString =
            LocalizedStrings.CONNECTION_SUCCESS_ROUND_TRIP_TIME;

        private readonly string HealthCheckUnavailableString =
            LocalizedStrings.CONNECTION_UNAVAILABLE_ROUND_TRIP_TIME;

        private readonly string HealthCheckWarningString = LocalizedStrings.NO_CONNECTION_WARNING_ROUND_TRIP_TIME;

        public override string Title => LocalizedStrings.WORKSPACE_INFO;

        #region Constructors

        /// <summary>
        /// Used when the runtime wraps an existing native instance.
        /// </summary>
        public WorkspaceInfoViewController(NativeHandle handle) : base(handle)
        {
            Initialize();
        }

        /// <summary>
        /// Called when the controller itself is decoded from a nib or storyboard.
        /// </summary>
        [Export("initWithCoder:")]
        public WorkspaceInfoViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }

        /// <summary>
        /// Loads the WorkspaceInfoView nib from the main bundle; this is the constructor for
        /// creating the dialog in code.
        /// </summary>
        public WorkspaceInfoViewController() : base("WorkspaceInfoView", NSBundle.MainBundle)
        {
            Initialize();
        }

        #endregion

        void Initialize()
        {
        }

        /// <summary>
        /// Sets label texts from localized strings each time the view appears. WorkspaceNameLabel
        /// is also written by SetWorkspaceInfo with a pool-aware label, so whichever of the two
        /// runs last decides its text.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            UsernameLabel.StringValue = LocalizedStrings.WS_INFO_USERNAME;
            WorkspaceNameLabel.StringValue = LocalizedStrings.WS_INFO_WORKSPACE_NAME;
            StatusLabel.StringValue = LocalizedStrings.WS_INFO_STATUS;
            RegCodeLabel.StringValue = LocalizedStrings.WS_INFO_REG_CODE;
            RegionLabel.StringValue = LocalizedStrings.WS_INFO_REGION;
            IdLabel.StringValue = LocalizedStrings.WS_INFO_ID;
            IpLabel.StringValue = LocalizedStrings.WS_INFO_IP;
            ComputeTypeLabel.StringValue = LocalizedStrings.WS_INFO_COMPUTE_TYPE;
            CloseButton.Title = LocalizedStrings.CLOSE_BUTTON;    
            // Exposes the terms button to accessibility clients as a link, matching its
            // link-styled title.
            BELLATIAServiceTerms.AccessibilityRole = NSAccessibilityRoles.LinkRole;
        }

        /// <summary>
        /// Sets the dialog background on every layout pass; WantsLayer is set first so Layer exists
        /// before its colour is assigned.
        /// </summary>
        public override void ViewDidLayout()
        {
            base.ViewDidLayout();
            View.WantsLayer = true;
            View.Layer.BackgroundColor = Style.DIALOG_BACKGROUND_COLOR.CGColor;
        }

        /// <summary>
        /// Closes the window that hosts the dialog; the Close button action calls this.
        /// </summary>
        public void Close() => View.Window.Close();

        public void ShowErrorWithRetry(string localizedMessage)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shows a warning sheet with a single OK button attached to the dialog's window, so the
        /// view must already be in a window; the empty completion handler means dismissing it does
        /// nothing more.
        /// </summary>
        public void ShowErrorWithoutRetry(string localizedMessage)
        {
            var alert = new NSAlert
            {
                AlertStyle = NSAlertStyle.Warning,
                MessageText = localizedMessage,
                Icon = NSImage.ImageNamed("error")
            };

            alert.AddButton(LocalizedStrings.OK_BUTTON);
            alert.BeginSheet(View.Window, () => { });
        }

        /// <summary>
        /// Maps two addresses onto two fields, treating the literal "N/A" as no address. With A4
        /// and A6 standing for known addresses: ("N/A", A6) shows A6 and an empty second line; (A4,
        /// "N/A") shows A4 and an empty second line; (A4, A6) shows both; ("N/A", "N/A") shows
        /// "N/A" in IpValue.
        /// </summary>
        private void SetIpInfo(string ipv4Address, string ipv6Address)
        {
            IpValue.StringValue =
                ipv4Address == "N/A" ? ipv6Address : ipv4Address;
            Ipv6Value.StringValue =
                ipv4Address == "N/A" || ipv6Address == "N/A" ? "" : ipv6Address;
        }

        /// <summary>
        /// Writes every value field from the DTO; a null DTO returns early and leaves the dialog as
        /// it was.
        /// </summary>
        public void SetWorkspaceInfo(WorkspaceInfoDto wsInfoDto)
        {
            if (wsInfoDto == null)
                return;
            UsernameValue.StringValue = wsInfoDto.Username;
            RegCodeValue.StringValue = wsInfoDto.RegCode;
            RegionValue.StringValue = wsInfoDto.Region;
            WorkspaceNameValue.StringValue = wsInfoDto.WorkspaceName;
            IdText.Value = wsInfoDto.WorkspaceId;
            ComputeTypeValue.StringValue = wsInfoDto.ComputeType;
            StatusValue.StringValue = wsInfoDto.Status;
            SetIpInfo(wsInfoDto.Ip, wsInfoDto.Ipv6);
            ProtocolLabel.StringValue = LocalizedStrings.PROTOCOL;
            // Replaces the label set in ViewWillAppear so pool resources get the pool label.
            WorkspaceNameLabel.StringValue = GetTypeLabel(wsInfoDto.ResourceType);

            // Only NotFunctioning and Available change the colour; any other status colour keeps
            // the field's current text colour, including one set by an earlier call.
            switch (wsInfoDto.StatusColor)
            {
                case StatusColor.NotFunctioning:
                    StatusValue.TextColor = NSColor.FromRgb(209, 50, 18);
                    break;
                case StatusColor.Available:
                    StatusValue.TextColor = NSColor.FromRgb(0, 130, 0);
                    break;
            }

            // The session, terms and network rows are shown here and hidden in the other branch,
            // so the same controller can switch layouts between calls.
            if (wsInfoDto.protocol == Protocols.DCV)
            {
                SessionIdsLabel.Hidden = false;
                SessionIdsView.Hidden = false;
                // Neither the scroll view nor the session text view is exposed as a separate
                // accessibility element.
                SessionIdsView.AccessibilityElement = false;
                // Joins the session IDs with newlines so each one sits on its own line.
                SessionIds.Value = string.Join("\n", wsInfoDto.SessionIds);
                SessionIds.AccessibilityElement = false;
                // protocolInfo is appended right after "DCV" with no separator.
                ProtocolValue.StringValue = $"DCV{wsInfoDto.protocolInfo}";
                // The terms button appears only when a URL is present.
                BELLATIAServiceTerms.Hidden = String.IsNullOrEmpty(wsInfoDto.BellatiaTermsUrl);
                // On click, a Uri is built from the DTO's terms URL and opened through the shared
                // workspace.
                BELLATIAServiceTerms.Activated += (sender, e) => NSWorkspace.SharedWorkspace.OpenUrl(new Uri(wsInfoDto.BellatiaTermsUrl));
                BELLATIAServiceTerms.AttributedTitle = UIHelper.GetAttributedTitle(LocalizedStrings.BELLATIA_SERVICE_TERM, Style.LINK_TEXT_COLOR, Style.DEFAULT_FONT_SIZE);
                NetworkCheckIcon.Hidden = false;
                NetworkLabel.StringValue = LocalizedStrings.NETWORK_INFORMATION;
                NetworkLabel.Hidden = false;
                NetworkValue.Hidden = false;
                // The network row's text, colour and icon come from the health-check status,
                // round-trip time, gateway type and region.
                UpdateNetworkStatus(wsInfoDto.HealthCheckStatus, wsInfoDto.RoundTripTime, wsInfoDto.DcvConnectionGatewayType, wsInfoDto.Region);
            }
            else
            {
                SessionIdsLabel.Hidden = true;
                SessionIdsView.Hidden = true;
                // Any protocol other than DCV is labelled PCoIP.
                ProtocolValue.StringValue = "PCoIP";
                NetworkCheckIcon.Hidden = true;
                NetworkLabel.Hidden = true;
                NetworkValue.Hidden = true;
            }
        }
        
        /// <summary>
        /// Root view typed as WorkspaceInfoView; the cast throws if the nib's root view is another
        /// class.
        /// </summary>
        public new WorkspaceInfoView View => (WorkspaceInfoView)base.View;

        /// <summary>
        /// Bound to the Close button in the nib through the CloseClickAction: selector.
        /// </summary>
        [Action("CloseClickAction:")]
        private void CloseClickAction(NSButton sender)
        {
            Close();
        }
        
        /// <summary>
        /// "WORKSPACE_POOL" gets the pool label; any other value, null included, gets the workspace
        /// name label.
        /// </summary>
        public string GetTypeLabel(string resourceType)
        {
            return resourceType switch
            {
                "WORKSPACE_POOL" => LocalizedStrings.POOLS_INFO_ID,
                _ => LocalizedStrings.WS_INFO_WORKSPACE_NAME
            };
        }
        
        /// <summary>
        /// Builds the network row from the health-check result. Each known status selects a
        /// message, an icon and a colour, and any status not matched below falls into the failure
        /// case. Example: Healthy with region R and rtt 40 formats the success string with R and 40
        /// and uses Success.pdf with the known-status colour.
        /// </summary>
        private void UpdateNetworkStatus(HealthCheckResultType healthCheckResultType, int rtt, string gatewayType, string region)
        {
            string message, icon;
            NSColor messageColor;

            if (healthCheckResultType.Equals(HealthCheckResultType.Healthy))
            {
                message = string.Format(HealthCheckSuccessString, region, rtt);
                icon = "Success.pdf";
                messageColor = Style.KNOWN_HEALTH_CHECK_TEXT_COLOR;
            }
            else if (healthCheckResultType.Equals(HealthCheckResultType.InProgress))
            {
                // In-progress and unavailable pass only the region and use the empty icon with the
                // unknown-status colour.
                message = string.Format(HealthCheckInProgressString, region);
                icon = "Empty.png";
                messageColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
            }
            else if (healthCheckResultType.Equals(HealthCheckResultType.PoorlyAffected))
            {
                message = string.Format(HealthCheckWarningString, region, rtt);
                icon = "Warning.pdf";
                messageColor = Style.KNOWN_HEALTH_CHECK_TEXT_COLOR;
            }
            else if (healthCheckResultType.Equals(HealthCheckResultType.ServiceUnavailable))
            {
                message = string.Format(HealthCheckUnavailableString, region);
                icon = "Empty.png";
                messageColor = Style.UNKNOWN_HEALTH_CHECK_TEXT_COLOR;
            }
            else
            {
                message = string.Format(HealthCheckFailureString, region, rtt);
                icon = "Error.pdf";
                messageColor = Style.KNOWN_HEALTH_CHECK_TEXT_COLOR;
            }

            // The gateway type arrives as text, so it is compared with the enum member's name; a
            // match appends the routed-through note after a space.
            if (gatewayType == DCVEndpointGatewayType.BELLATIAGlobalAccelerator.ToString())
            {
                message = $"{message} {LocalizedStrings.CONNECTION_ROUTED_THROUGH_AGA}";
            }
            
            NetworkCheckIcon.Image = NSImage.ImageNamed(icon);
            // The accessibility description is the icon name before its first dot, a comma, then
            // the message: "Warning.pdf" with message M gives "Warning, M".
            NetworkCheckIcon.Image.AccessibilityDescription = icon.Split(".")[0] + ", " + message;
            NetworkValue.TextColor = messageColor;
            NetworkValue.StringValue = message;
        }

        void ReleaseDesignerOutlets()
        {
            if (BELLATIAServiceTerms != null)
            {
                BELLATIAServiceTerms.Dispose();
                BELLATIAServiceTerms = null;
            }

            if (CloseButton != null)
            {
                CloseButton.Dispose();
                CloseButton = null;
            }

            if (ComputeTypeLabel != null)
            {
                ComputeTypeLabel.Dispose();
                ComputeTypeLabel = null;
            }

            if (ComputeTypeValue != null)
            {
                ComputeTypeValue.Dispose();
                ComputeTypeValue = null;
            }

            if (IdLabel != null)
            {
                IdLabel.Dispose();
                IdLabel = null;
            }

            if (IdText != null)
            {
                IdText.Dispose();
                IdText = null;
            }

            if (IpLabel != null)
            {
                IpLabel.Dispose();
                IpLabel = null;
            }

            if (Ipv6Value != null)
            {
                Ipv6Value.Dispose();
                Ipv6Value = null;
            }

            if (IpValue != null)
            {
                IpValue.Dispose();
                IpValue = null;
            }

            if (NetworkCheckIcon != null)
            {
                NetworkCheckIcon.Dispose();
                NetworkCheckIcon = null;
            }

            if (NetworkLabel != null)
            {
                NetworkLabel.Dispose();
                NetworkLabel = null;
            }

            if (NetworkValue != null)
            {
                NetworkValue.Dispose();
                NetworkValue = null;
            }

            if (ProtocolLabel != null)
            {
                ProtocolLabel.Dispose();
                ProtocolLabel = null;
            }

            if (ProtocolValue != null)
            {
                ProtocolValue.Dispose();
                ProtocolValue = null;
            }

            if (RegCodeLabel != null)
            {
                RegCodeLabel.Dispose();
                RegCodeLabel = null;
            }

            if (RegCodeValue != null)
            {
                RegCodeValue.Dispose();
                RegCodeValue = null;
            }

            if (RegionLabel != null)
            {
                RegionLabel.Dispose();
                RegionLabel = null;
            }

            if (RegionValue != null)
            {
                RegionValue.Dispose();
                RegionValue = null;
            }

            if (SessionIds != null)
            {
                SessionIds.Dispose();
                SessionIds = null;
            }

            if (SessionIdsLabel != null)
            {
                SessionIdsLabel.Dispose();
                SessionIdsLabel = null;
            }

            if (SessionIdsView != null)
            {
                SessionIdsView.Dispose();
                SessionIdsView = null;
            }

            if (StatusLabel != null)
            {
                StatusLabel.Dispose();
                StatusLabel = null;
            }

            if (StatusValue != null)
            {
                StatusValue.Dispose();
                StatusValue = null;
            }

            if (UsernameLabel != null)
            {
                UsernameLabel.Dispose();
                UsernameLabel = null;
            }

            if (UsernameValue != null)
            {
                UsernameValue.Dispose();
                UsernameValue = null;
            }

            if (WorkspaceNameLabel != null)
            {
                WorkspaceNameLabel.Dispose();
                WorkspaceNameLabel = null;
            }

            if (WorkspaceNameValue != null)
            {
                WorkspaceNameValue.Dispose();
                WorkspaceNameValue = null;
            }
        }
    }
}
