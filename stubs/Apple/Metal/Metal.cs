// Stand-in for Apple's Metal binding (.NET for macOS): only the members this project calls; one managed device that draws nothing.
using CoreAnimation;
using Foundation;
using ObjCRuntime;

namespace Metal
{
    public interface IMTLDevice : INativeObject, IDisposable
    {
        IMTLCommandQueue CreateCommandQueue();
        IMTLLibrary CreateDefaultLibrary();
        IMTLComputePipelineState CreateComputePipelineState(IMTLFunction function, out NSError error);
    }

    public interface IMTLCommandQueue
    {
        IMTLCommandBuffer CommandBuffer();
    }

    public interface IMTLCommandBuffer
    {
        IMTLComputeCommandEncoder ComputeCommandEncoder { get; }
        void PresentDrawable(ICAMetalDrawable drawable);
        void Commit();
    }

    public interface IMTLComputeCommandEncoder
    {
        void SetComputePipelineState(IMTLComputePipelineState state);
        void SetTexture(IMTLTexture texture, nuint index);
        void DispatchThreadgroups(MTLSize threadgroupsPerGrid, MTLSize threadsPerThreadgroup);
        void EndEncoding();
    }

    public interface IMTLComputePipelineState
    {
    }

    public interface IMTLFunction
    {
    }

    public interface IMTLLibrary
    {
        IMTLFunction CreateFunction(string name);
    }

    public interface IMTLTexture : INativeObject, IDisposable
    {
        nuint Width { get; }
        nuint Height { get; }
        nuint Depth { get; }
        void ReplaceRegion(MTLRegion region, nuint level, IntPtr pixelBytes, nuint bytesPerRow);
        MTLPurgeableState SetPurgeableState(MTLPurgeableState state);
    }

    public enum MTLPurgeableState : ulong
    {
        Empty = 4
    }

    public struct MTLClearColor
    {
        public MTLClearColor(double red, double green, double blue, double alpha)
        {
        }
    }

    public struct MTLOrigin
    {
        public nint X;
        public nint Y;
        public nint Z;

        public MTLOrigin(nint x, nint y, nint z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public struct MTLSize
    {
        public nint Width;
        public nint Height;
        public nint Depth;

        public MTLSize(nint width, nint height, nint depth)
        {
            Width = width;
            Height = height;
            Depth = depth;
        }
    }

    public struct MTLRegion
    {
        public MTLOrigin Origin;
        public MTLSize Size;
    }

    public static class MTLDevice
    {
        public static IMTLDevice SystemDefault { get; } = new StandInDevice();

        public static IMTLDevice[] GetAllDevices() => new[] { SystemDefault };

        /// <summary>
        /// One object plays device, queue, command buffer, encoder, library, function and pipeline
        /// state; every creation call returns it and every encode, commit and present call does
        /// nothing, whereas Metal records the work and runs it on the GPU.
        /// </summary>
        class StandInDevice : NSObject, IMTLDevice, IMTLCommandQueue, IMTLCommandBuffer, IMTLComputeCommandEncoder, IMTLLibrary, IMTLFunction, IMTLComputePipelineState
        {
            public IMTLCommandQueue CreateCommandQueue() => this;
            public IMTLLibrary CreateDefaultLibrary() => this;

            public IMTLComputePipelineState CreateComputePipelineState(IMTLFunction function, out NSError error)
            {
                error = null;
                return this;
            }

            public IMTLFunction CreateFunction(string name) => this;
            public IMTLCommandBuffer CommandBuffer() => this;
            public IMTLComputeCommandEncoder ComputeCommandEncoder => this;

            public void PresentDrawable(ICAMetalDrawable drawable)
            {
            }

            public void Commit()
            {
            }

            public void SetComputePipelineState(IMTLComputePipelineState state)
            {
            }

            public void SetTexture(IMTLTexture texture, nuint index)
            {
            }

            public void DispatchThreadgroups(MTLSize threadgroupsPerGrid, MTLSize threadsPerThreadgroup)
            {
            }

            public void EndEncoding()
            {
            }
        }
    }

    internal class StandInTexture : NSObject, IMTLTexture
    {
        public StandInTexture(nuint width, nuint height)
        {
            Width = width;
            Height = height;
        }

        public nuint Width { get; }
        public nuint Height { get; }
        public nuint Depth => 1;

        /// <summary>
        /// The pixel bytes are ignored here; in Metal this copies them into the texture region.
        /// </summary>
        public void ReplaceRegion(MTLRegion region, nuint level, IntPtr pixelBytes, nuint bytesPerRow)
        {
        }

        /// <summary>
        /// Returns the state just passed in, where Metal returns the texture's previous state.
        /// </summary>
        public MTLPurgeableState SetPurgeableState(MTLPurgeableState state) => state;
    }
}
