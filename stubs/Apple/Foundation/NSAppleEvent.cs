// Stand-in for Apple's Foundation binding (.NET for macOS): Apple events, dispatched to the handler registered for them.
using ObjCRuntime;

namespace Foundation
{
    public enum AEEventClass : uint
    {
        Internet = 0x4755524C,
    }

    public enum AEEventID : uint
    {
        GetUrl = 0x4755524C,
    }

    public class NSAppleEventDescriptor : NSObject
    {
        readonly NSAppleEventDescriptor[] _items;

        internal NSAppleEventDescriptor(string stringValue, params NSAppleEventDescriptor[] items)
        {
            StringValue = stringValue;
            _items = items;
        }

        public string StringValue { get; }

        public nint NumberOfItems => _items.Length;

        public NSAppleEventDescriptor DescriptorAtIndex(nint index) => index >= 1 && index <= _items.Length ? _items[index - 1] : null;
    }

    public class NSAppleEventManager : NSObject
    {
        readonly Dictionary<(AEEventClass, AEEventID), (NSObject Handler, Selector Selector)> _handlers = new();

        public static NSAppleEventManager SharedAppleEventManager { get; } = new NSAppleEventManager();

        public void SetEventHandler(NSObject handler, Selector handleEventSelector, AEEventClass eventClass, AEEventID eventID)
        {
            lock (_handlers)
            {
                _handlers[(eventClass, eventID)] = (handler, handleEventSelector);
            }
        }

        // Sends the event (its items are its parameters, e.g. the URL of a GetURL event) to the registered handler.
        internal bool DispatchEvent(AEEventClass eventClass, AEEventID eventID, params string[] parameters)
        {
            (NSObject Handler, Selector Selector) target;
            lock (_handlers)
            {
                if (!_handlers.TryGetValue((eventClass, eventID), out target))
                {
                    return false;
                }
            }
            var evt = new NSAppleEventDescriptor(null, parameters.Select(p => new NSAppleEventDescriptor(p)).ToArray());
            return Runtime.TryInvoke(target.Handler, target.Selector.Name, out _, evt, new NSAppleEventDescriptor(null));
        }
    }
}
