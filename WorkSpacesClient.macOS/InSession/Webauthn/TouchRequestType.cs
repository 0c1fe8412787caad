namespace WorkSpacesClient.macOS.InSession.Webauthn;

/// <summary>
/// Kinds of touch requests shown to the user for their authenticator.
/// </summary>
public enum TouchRequestType
{
    /// <summary>
    /// Explicit values keep each member's number fixed if members are reordered.
    /// </summary>
    DeviceSelection = 0,
    Verification = 1,
    Finish = 2,
}
