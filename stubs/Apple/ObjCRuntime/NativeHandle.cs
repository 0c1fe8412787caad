// Stand-in for Apple's ObjCRuntime binding (.NET for macOS): native handles, here keys of the managed object table.
namespace ObjCRuntime
{
    public interface INativeObject
    {
        NativeHandle Handle { get; }
    }

    public readonly struct NativeHandle : IEquatable<NativeHandle>
    {
        readonly IntPtr _handle;

        public NativeHandle(IntPtr handle)
        {
            _handle = handle;
        }

        public static NativeHandle Zero => default;

        public IntPtr Handle => _handle;

        public static implicit operator IntPtr(NativeHandle value) => value._handle;

        public static implicit operator NativeHandle(IntPtr value) => new NativeHandle(value);

        public static unsafe implicit operator void*(NativeHandle value) => (void*)value._handle;

        public static unsafe implicit operator NativeHandle(void* value) => new NativeHandle((IntPtr)value);

        public static bool operator ==(NativeHandle left, NativeHandle right) => left._handle == right._handle;

        public static bool operator !=(NativeHandle left, NativeHandle right) => left._handle != right._handle;

        public static bool operator ==(NativeHandle left, IntPtr right) => left._handle == right;

        public static bool operator !=(NativeHandle left, IntPtr right) => left._handle != right;

        public static bool operator ==(IntPtr left, NativeHandle right) => left == right._handle;

        public static bool operator !=(IntPtr left, NativeHandle right) => left != right._handle;

        public bool Equals(NativeHandle other) => _handle == other._handle;

        public override bool Equals(object obj) => obj is NativeHandle other && Equals(other);

        public override int GetHashCode() => _handle.GetHashCode();

        public override string ToString() => "0x" + _handle.ToString("x");
    }

    public static class NativeObjectExtensions
    {
        public static NativeHandle GetHandle(this INativeObject self) => self == null ? NativeHandle.Zero : self.Handle;

        public static NativeHandle GetNonNullHandle(this INativeObject self, string argumentName)
        {
            if (self == null)
            {
                ThrowHelper.ThrowArgumentNullException(argumentName);
            }
            return self.Handle;
        }
    }

    public static class ThrowHelper
    {
        public static void ThrowArgumentNullException(string argumentName) => throw new ArgumentNullException(argumentName);
    }
}
