// Stand-in for Apple's Foundation binding (.NET for macOS): notifications, delivered on the posting thread; user notifications, printed.
namespace Foundation
{
    public class NSNotification : NSObject
    {
        NSNotification(string name, NSObject obj)
        {
            Name = name;
            Object = obj;
        }

        public static NSNotification FromName(string name, NSObject obj) => new NSNotification(name, obj);

        public string Name { get; }

        public NSObject Object { get; }
    }

    public class NSNotificationEventArgs : EventArgs
    {
        public NSNotificationEventArgs(NSNotification notification)
        {
            Notification = notification;
        }

        public NSNotification Notification { get; }
    }

    public class NSNotificationCenter : NSObject
    {
        readonly List<Observer> _observers = new();

        public static NSNotificationCenter DefaultCenter { get; } = new NSNotificationCenter();

        public NSObject AddObserver(NSString aName, Action<NSNotification> notify, NSObject fromObject = null)
        {
            var observer = new Observer(aName, notify, fromObject);
            lock (_observers)
            {
                _observers.Add(observer);
            }
            return observer;
        }

        public void RemoveObserver(NSObject observer)
        {
            lock (_observers)
            {
                _observers.Remove(observer as Observer);
            }
        }

        public void PostNotificationName(string aName, NSObject anObject)
        {
            var notification = NSNotification.FromName(aName, anObject);
            Observer[] observers;
            lock (_observers)
            {
                observers = _observers.Where(o => (o.Name == null || o.Name == aName) && (o.From == null || o.From == anObject)).ToArray();
            }
            foreach (var observer in observers)
            {
                observer.Notify(notification);
            }
        }

        sealed class Observer : NSObject
        {
            public Observer(string name, Action<NSNotification> notify, NSObject from)
            {
                Name = name;
                Notify = notify;
                From = from;
            }

            public string Name { get; }

            public Action<NSNotification> Notify { get; }

            public NSObject From { get; }
        }
    }

    public class NSUserNotification : NSObject
    {
        /// <summary>
        /// A fixed string here; in the binding it is read from the framework's exported constant.
        /// </summary>
        public static string NSUserNotificationDefaultSoundName => "DefaultSoundName";

        public string Title { get; set; }

        public string InformativeText { get; set; }

        public string SoundName { get; set; }
    }

    public class NSUserNotificationCenter : NSObject
    {
        public static NSUserNotificationCenter DefaultUserNotificationCenter { get; } = new NSUserNotificationCenter();

        public void DeliverNotification(NSUserNotification notification) =>
            Console.WriteLine($"[notification] {notification.Title}: {notification.InformativeText}");
    }
}
