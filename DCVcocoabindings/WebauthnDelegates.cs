// The WebAuthn block types of the DCV binding as Trampolines.cs and the client use them (DCVcocoa.cs declares stale ones).
namespace DCVcocoabindings {
	/// <summary>
	/// Block signatures for WebAuthn prompts, matching how Trampolines.cs and the client invoke
	/// them. Each handler receives the prompt details as managed values.
	/// </summary>
	public delegate void DcvCocoaWebauthnCompleteRequestHandler ();
	public delegate void DcvCocoaWebauthnConfirmationHandler (string username, string relyingParty);
	public delegate void DcvCocoaWebauthnCredentialSelectionHandler (string[] userProfiles, string relyingParty);
	public delegate void DcvCocoaWebauthnPinHandler (bool retry, ulong attemptsRemaining);
	public delegate void DcvCocoaWebauthnPinSetupHandler ();
	public delegate void DcvCocoaWebauthnTouchHandler (DcvCocoaWebauthnTouchRequestType requestType, string relyingParty);
}
