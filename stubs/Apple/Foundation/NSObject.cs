// Stand-in for Apple's Foundation binding (.NET for macOS): NSObject, its handle in the object table, key-value coding and observing.
using ObjCRuntime;

namespace Foundation
{
    public enum NSObjectFlag
    {
        Empty,
    }

    [Flags]
    public enum NSKeyValueObservingOptions : ulong
    {
        New = 1,
    }

    public class NSObservedChange
    {
        internal NSObservedChange(NSObject newValue)
        {
            NewValue = newValue;
        }

        public NSObject NewValue { get; }
    }

    public class NSObject : INativeObject, IDisposable
    {
        NativeHandle _handle;
        List<(string KeyPath, Action<NSObservedChange> Observer)> _observers;

        public NSObject() : this(NativeHandle.Zero) { }

        protected NSObject(NSObjectFlag x) : this(NativeHandle.Zero) { }

        protected internal NSObject(NativeHandle handle)
        {
            _handle = handle == NativeHandle.Zero ? ObjectTable.NewHandle() : handle;
            ObjectTable.Add(_handle, this);
        }

        public NativeHandle Handle => _handle;

        /// <summary>
        /// In this stub SuperHandle is the object's own handle, whereas in the real binding it
        /// points to a native objc_super structure used to message the superclass.
        /// </summary>
        public NativeHandle SuperHandle => _handle;

        public virtual NativeHandle ClassHandle => Class.GetHandle(Class.GetName(GetType()));

        public bool IsDirectBinding { get; protected set; } = true;

        protected void InitializeHandle(NativeHandle handle, string initSelector)
        {
            if (handle == NativeHandle.Zero)
            {
                throw new Exception($"Could not initialize an instance of the type '{GetType()}': the native '{initSelector}' method returned nil.");
            }
            if (handle != _handle)
            {
                ObjectTable.Remove(_handle);
                _handle = handle;
                ObjectTable.Add(handle, this);
            }
        }

        public virtual void AwakeFromNib() { }

        public static NSObject FromObject(object obj) => obj switch
        {
            null => null,
            NSObject o => o,
            string s => new NSString(s),
            Enum e => new NSNumber((IConvertible)Convert.ToInt64(e)),
            bool or char or sbyte or byte or short or ushort or int or uint or long or ulong or float or double or decimal => new NSNumber((IConvertible)obj),
            nint n => new NSNumber((IConvertible)(long)n),
            nuint n => new NSNumber((IConvertible)(ulong)n),
            nfloat f => new NSNumber((double)f),
            _ => throw new ArgumentException($"Can not box {obj.GetType()} into an NSObject."),
        };

        public virtual NSObject ValueForKey(NSString key)
        {
            var property = Runtime.FindProperty(GetType(), key);
            if (property != null)
            {
                return FromObject(property.GetValue(this));
            }
            // A key that matches no property and was never set gives null here, unlike Foundation,
            // where an undefined key raises NSUndefinedKeyException.
            return ObjectTable.Values(_handle).TryGetValue(key, out var value) ? FromObject(value) : null;
        }

        public virtual void SetValueForKey(NSObject value, NSString key)
        {
            var property = Runtime.FindProperty(GetType(), key);
            if (property != null && property.CanWrite && (value == null || property.PropertyType.IsInstanceOfType(value)))
            {
                property.SetValue(this, value);
            }
            else
            {
                // Keys with no writable matching property are stored in a side table here, whereas
                // Foundation raises NSUndefinedKeyException for an undefined key.
                ObjectTable.Values(_handle)[key] = value;
            }
            DidChangeValue(key);
        }

        NSObject ValueForKeyPath(string keyPath)
        {
            NSObject value = this;
            foreach (var key in keyPath.Split('.'))
            {
                using var name = new NSString(key);
                value = value?.ValueForKey(name);
            }
            return value;
        }

        /// <summary>
        /// The options argument is ignored: observers always get the new value here, while
        /// Foundation includes it only when the New option is requested.
        /// </summary>
        public IDisposable AddObserver(string keyPath, NSKeyValueObservingOptions options, Action<NSObservedChange> observer)
        {
            var entry = (keyPath, observer);
            lock (this)
            {
                (_observers ??= new()).Add(entry);
            }
            return new Observation(() =>
            {
                lock (this)
                {
                    _observers.Remove(entry);
                }
            });
        }

        public void DidChangeValue(string forKey)
        {
            Action<NSObservedChange>[] observers;
            lock (this)
            {
                observers = _observers?.Where(o => o.KeyPath == forKey).Select(o => o.Observer).ToArray();
            }
            if (observers == null || observers.Length == 0)
            {
                return;
            }
            var change = new NSObservedChange(ValueForKeyPath(forKey));
            foreach (var observer in observers)
            {
                observer(change);
            }
        }

        public void InvokeOnMainThread(Action action) => MainLoop.Send(action);

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Post(action);

        public override string ToString() => $"<{Class.GetName(GetType())}: {_handle}>";

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_handle != NativeHandle.Zero)
            {
                ObjectTable.Remove(_handle);
                _handle = NativeHandle.Zero;
            }
        }

        sealed class Observation : IDisposable
        {
            Action _remove;

            public Observation(Action remove)
            {
                _remove = remove;
            }

            public void Dispose()
            {
                Interlocked.Exchange(ref _remove, null)?.Invoke();
            }
        }
    }
}
