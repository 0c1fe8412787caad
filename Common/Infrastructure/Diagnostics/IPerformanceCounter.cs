/*
 * Declares memory and processor readings as float properties, plus Initialize and disposal.
 */
namespace WorkSpacesClient.Common.Infrastructure.Diagnostics
{
    public interface IPerformanceCounter : IDisposable
    {
        float PrivateByte { get; }

        float ProcessorTime { get; }

        float IdleProcessorTime { get; }

        void Initialize();
    }
}
