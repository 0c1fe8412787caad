// Stand-in for Apple's Foundation binding (.NET for macOS): NSString and the value types around it.
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using ObjCRuntime;

namespace Foundation
{
    public enum NSStringEncoding : ulong
    {
        UTF8 = 4,
    }

    public enum NSComparisonResult : long
    {
        Same = 0,
        Descending = 1,
    }

    public struct NSRange
    {
        public nint Location;
        public nint Length;

        public NSRange(nint location, nint length)
        {
            Location = location;
            Length = length;
        }
    }

    public class NSString : NSObject
    {
        readonly string _value;

        public NSString(string str)
        {
            _value = str ?? throw new ArgumentNullException(nameof(str));
        }

        /// <summary>
        /// The encoding argument is ignored and the bytes are always decoded as UTF-8, whereas
        /// Foundation decodes with the given encoding.
        /// </summary>
        public static NSString FromData(NSData data, NSStringEncoding encoding) =>
            data == null ? null : new NSString(Encoding.UTF8.GetString(data.ToArray()));

        public static string FromHandle(NativeHandle handle) => Runtime.GetNSObject(handle)?.ToString();

        public static implicit operator string(NSString str) => str?._value;

        public static explicit operator NSString(string str) => str == null ? null : new NSString(str);

        public override bool Equals(object obj) => obj is NSString other && other._value == _value;

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString() => _value;
    }

    public class NSNumber : NSObject
    {
        public NSNumber(double value) : this((IConvertible)value) { }

        public NSNumber(int value) : this((IConvertible)value) { }

        internal NSNumber(IConvertible value)
        {
            Value = value;
        }

        internal IConvertible Value { get; }

        internal long Int64Value => Value switch
        {
            ulong u => unchecked((long)u),
            double or float or decimal => (long)Convert.ToDouble(Value),
            _ => Convert.ToInt64(Value),
        };

        public uint UInt32Value => unchecked((uint)Int64Value);

        public override bool Equals(object obj) => obj is NSNumber other && Equals(other.Value, Value);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Value is bool b ? (b ? "1" : "0") : Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public class NSData : NSObject
    {
        readonly byte[] _bytes;

        NSData(byte[] bytes)
        {
            _bytes = GC.AllocateArray<byte>(bytes.Length, pinned: true);
            bytes.CopyTo(_bytes, 0);
        }

        public static NSData FromArray(byte[] buffer) => new NSData(buffer);

        /// <summary>
        /// The bytes are always UTF-8 here, whatever encoding is passed, unlike Foundation.
        /// </summary>
        public static NSData FromString(string s, NSStringEncoding encoding) => new NSData(Encoding.UTF8.GetBytes(s));

        public IntPtr Bytes => Marshal.UnsafeAddrOfPinnedArrayElement(_bytes, 0);

        public nuint Length => (nuint)_bytes.Length;

        public byte[] ToArray() => (byte[])_bytes.Clone();
    }

    public class NSDate : NSObject
    {
        readonly DateTime _utc;

        NSDate(DateTime utc)
        {
            _utc = utc;
        }

        public static NSDate Now => new NSDate(DateTime.UtcNow);

        public static explicit operator DateTime(NSDate date) => date._utc;

        public static explicit operator NSDate(DateTime date) => new NSDate(date.ToUniversalTime());
    }

    public class NSError : NSObject
    {
        public NSError(NSString domain, nint code, NSDictionary userInfo = null)
        {
            Domain = domain;
            Code = code;
            UserInfo = userInfo;
        }

        public static NSString LocalizedDescriptionKey { get; } = new NSString("NSLocalizedDescription");

        public string Domain { get; }

        public nint Code { get; }

        public NSDictionary UserInfo { get; }

        public string LocalizedDescription =>
            UserInfo?.ValueForKey(LocalizedDescriptionKey)?.ToString() ?? $"The operation couldn’t be completed. ({Domain} error {Code}.)";

        public override string ToString() => $"Error Domain={Domain} Code={Code} \"{LocalizedDescription}\"";
    }
}
