// Stand-in for Apple's Foundation binding (.NET for macOS): arrays and dictionaries of objects.
using System.Collections;
using ObjCRuntime;

namespace Foundation
{
    public class NSArray : NSObject
    {
        internal readonly List<NSObject> Items = new();

        public static NSArray FromNSObjects(params NSObject[] items) => From(items);

        public static NSArray FromNSObjects<T>(params T[] items) where T : class, INativeObject => From(items.Select(i => i as NSObject));

        public static NSArray FromStrings(params string[] items) => From(items.Select(NSObject.FromObject));

        static NSArray From(IEnumerable<NSObject> items)
        {
            var array = new NSArray();
            array.Items.AddRange(items);
            return array;
        }

        public nuint Count => (nuint)Items.Count;

        public NativeHandle ValueAt(nuint index) => Items[(int)index].GetHandle();
    }

    public class NSArray<TKey> : NSArray where TKey : class, INativeObject { }

    public class NSMutableArray : NSArray
    {
        public void Add(NSObject obj) => Items.Add(obj);
    }

    public class NSDictionary : NSObject, IEnumerable<KeyValuePair<NSObject, NSObject>>
    {
        internal readonly Dictionary<NSObject, NSObject> Items = new();

        public NSDictionary() { }

        // Alternating keys and values: first is a key, second its value, and so on.
        public NSDictionary(object first, object second, params object[] args)
        {
            // An objects array shorter than keys throws IndexOutOfRangeException here and extra
            // objects are silently dropped, whereas the binding's FromObjectsAndKeys throws
            // ArgumentException whenever the two arrays differ in length.
            var all = new[] { first, second }.Concat(args).ToArray();
            for (var i = 0; i + 1 < all.Length; i += 2)
            {
                Items[FromObject(all[i])] = FromObject(all[i + 1]);
            }
        }

        public static NSDictionary FromObjectsAndKeys(object[] objects, object[] keys)
        {
            var dictionary = new NSDictionary();
            for (var i = 0; i < keys.Length; i++)
            {
                dictionary.Items[FromObject(keys[i])] = FromObject(objects[i]);
            }
            return dictionary;
        }

        public override NSObject ValueForKey(NSString key) => Items.TryGetValue(key, out var value) ? value : null;

        // mutableCopy (NSObject's in the binding): a mutable dictionary with the same entries.
        public NSObject MutableCopy()
        {
            var copy = new NSMutableDictionary();
            foreach (var (key, value) in Items)
            {
                copy.Items[key] = value;
            }
            return copy;
        }

        public IEnumerator<KeyValuePair<NSObject, NSObject>> GetEnumerator() => Items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NSMutableDictionary : NSDictionary
    {
        public override void SetValueForKey(NSObject value, NSString key)
        {
            if (value == null)
            {
                Items.Remove(key);
            }
            else
            {
                Items[key] = value;
            }
        }
    }

    public class NSMutableDictionary<TKey, TValue> : NSMutableDictionary
        where TKey : class, INativeObject
        where TValue : class, INativeObject
    {
        /// <summary>
        /// A key that is already present throws ArgumentException from Dictionary.Add here, whereas
        /// the binding's Add replaces the existing value for that key.
        /// </summary>
        public void Add(TKey key, TValue value) => Items.Add(key as NSObject, value as NSObject);
    }
}
