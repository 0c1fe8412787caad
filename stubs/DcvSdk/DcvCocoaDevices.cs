// Stand-in for the native DCV SDK: the session's pointer, smartcard, time zone and webcam redirection (no local devices here).
using Foundation;

namespace DCVcocoabindings
{
    [Register("DcvCocoaPointer", true)]
    public class DcvCocoaPointer : NSObject
    {
        public void SetControlClickAsRightClick(bool value) => DcvCocoa.Log(DcvCocoaLogLevel.Debug, $"Control-click as right click: {value}");
    }

    [Register("DcvCocoaSmartcard", true)]
    public class DcvCocoaSmartcard : NSObject
    {
        public void Attach() => DcvCocoa.Log(DcvCocoaLogLevel.Information, "No smartcard reader to attach");
    }

    [Register("DcvCocoaTimezone", true)]
    public class DcvCocoaTimezone : NSObject
    {
        public bool RedirectionEnabled { get; internal set; }
    }

    [Register("DcvCocoaWebcam", true)]
    public class DcvCocoaWebcam : NSObject
    {
        public DcvCocoaStreamingStatus CurrentStatus { get; }

        public DcvCocoaWebcamDevice[] Devices { get; } = Array.Empty<DcvCocoaWebcamDevice>();

        public void Attach(DcvCocoaWebcamDevice device) => DcvCocoa.Log(DcvCocoaLogLevel.Warning, $"No webcam {device.Name} to attach");

        public void Detach() => DcvCocoa.Log(DcvCocoaLogLevel.Debug, "No webcam to detach");
    }

    [Register("DcvCocoaWebcamDevice", true)]
    public class DcvCocoaWebcamDevice : NSObject
    {
        public string Name { get; }

        public uint Id { get; }
    }

    [Register("DcvCocoaFilestorageItem", true)]
    public class DcvCocoaFilestorageItem : NSObject
    {
    }
}
