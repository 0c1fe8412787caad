// Stand-in for the native DCV SDK: WebAuthn redirection; the simulated server asks (DcvServer), each answer completes the request.
using Foundation;

namespace DCVcocoabindings
{
    [Register("DcvCocoaWebauthn", true)]
    public class DcvCocoaWebauthn : NSObject
    {
        DcvCocoaWebauthnTouchHandler _touch;
        DcvCocoaWebauthnPinHandler _pin;
        DcvCocoaWebauthnPinSetupHandler _pinSetup;
        DcvCocoaWebauthnConfirmationHandler _confirmation;
        DcvCocoaWebauthnCredentialSelectionHandler _credentialSelection;
        DcvCocoaWebauthnCompleteRequestHandler _complete;

        public void RegisterWebauthnTouchHandler(DcvCocoaWebauthnTouchHandler handler) => _touch = handler;

        public void RegisterWebauthnPinHandler(DcvCocoaWebauthnPinHandler handler) => _pin = handler;

        public void RegisterWebauthnPinSetupHandler(DcvCocoaWebauthnPinSetupHandler handler) => _pinSetup = handler;

        public void RegisterWebauthnConfirmationHandler(DcvCocoaWebauthnConfirmationHandler handler) => _confirmation = handler;

        public void RegisterWebauthnCredentialSelectionHandler(DcvCocoaWebauthnCredentialSelectionHandler handler) => _credentialSelection = handler;

        public void RegisterWebauthnCompleteRequestHandler(DcvCocoaWebauthnCompleteRequestHandler handler) => _complete = handler;

        /// <summary>
        /// In this stub only the PIN's length is printed and the request completes; the PIN is
        /// passed to nothing else.
        /// </summary>
        public void SetWebauthnPin(string pin) => Answer($"PIN of {pin.Length} digits");

        public void CancelWebauthnOperation() => Answer("cancelled");

        public void ConfirmWebauthnOperation() => Answer("confirmed");

        public void SetSelectedCredential(int index) => Answer($"credential {index} selected");

        void Answer(string answer)
        {
            DcvServer.Print("webauthn: " + answer);
            InvokeOnMainThread(() => _complete?.Invoke());
        }

        // touch DeviceSelection|Verification|Finish RP, pin RETRY ATTEMPTS, pinsetup, confirm USER RP, select RP PROFILE..., complete
        internal bool Request(string request, string[] args)
        {
            Action ask = request.ToLowerInvariant() switch
            {
                "touch" when args.Length == 2 && Enum.TryParse(args[0], true, out DcvCocoaWebauthnTouchRequestType type) => () => _touch?.Invoke(type, args[1]),
                "pin" when args.Length == 2 && bool.TryParse(args[0], out var retry) && ulong.TryParse(args[1], out var attempts) => () => _pin?.Invoke(retry, attempts),
                "pinsetup" when args.Length == 0 => () => _pinSetup?.Invoke(),
                "confirm" when args.Length == 2 => () => _confirmation?.Invoke(args[0], args[1]),
                "select" when args.Length > 1 => () => _credentialSelection?.Invoke(args[1..], args[0]),
                "complete" when args.Length == 0 => () => _complete?.Invoke(),
                _ => null,
            };
            if (ask != null)
            {
                InvokeOnMainThread(ask);
            }
            return ask != null;
        }
    }
}
