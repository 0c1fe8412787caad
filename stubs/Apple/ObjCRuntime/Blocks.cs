// Stand-in for Apple's ObjCRuntime block support (.NET for macOS): a block holds its trampoline and the managed delegate it calls.
using System.Runtime.InteropServices;

namespace ObjCRuntime
{
    public unsafe struct BlockLiteral : IDisposable
    {
        IntPtr _invoke;
        IntPtr _target;

        /// <summary>
        /// The trampoline type and method are ignored here, while Apple's binding reads them to
        /// find the block's Objective-C signature.
        /// </summary>
        public BlockLiteral(void* trampoline, object context, Type trampolineType, string trampolineMethod)
        {
            _invoke = (IntPtr)trampoline;
            _target = GCHandle.ToIntPtr(GCHandle.Alloc(context));
        }

        internal object Target => _target == IntPtr.Zero ? null : GCHandle.FromIntPtr(_target).Target;

        public static T GetTarget<T>(IntPtr block) where T : Delegate =>
            block == IntPtr.Zero ? null : (T)((BlockLiteral*)block)->Target;

        public T GetDelegateForBlock<T>() where T : Delegate => Marshal.GetDelegateForFunctionPointer<T>(_invoke);

        internal BlockLiteral Copy() => new BlockLiteral((void*)_invoke, Target, null, null);

        public void Dispose()
        {
            if (_target != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(_target).Free();
                _target = IntPtr.Zero;
            }
        }
    }

    public abstract unsafe class TrampolineBlockBase
    {
        readonly BlockLiteral* _block;

        protected TrampolineBlockBase(BlockLiteral* block)
        {
            _block = (BlockLiteral*)NativeMemory.Alloc((nuint)sizeof(BlockLiteral));
            *_block = block->Copy();
        }

        ~TrampolineBlockBase()
        {
            _block->Dispose();
            NativeMemory.Free(_block);
        }

        protected IntPtr BlockPointer => (IntPtr)_block;

        protected static object GetExistingManagedDelegate(IntPtr block) =>
            block == IntPtr.Zero ? null : ((BlockLiteral*)block)->Target;
    }
}
