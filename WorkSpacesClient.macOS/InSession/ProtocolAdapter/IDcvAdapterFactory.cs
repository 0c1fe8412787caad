using DCVcocoabindings;

namespace WorkSpacesClient.macOS.InSession.ProtocolAdapter;

/// <summary>
/// Factory for constructing <see cref="IDcvAdapter"/> instances.
/// </summary>
public interface IDcvAdapterFactory
{
    /// <summary>
    /// Creates a DCV adapter that reports its log output to the given handler.
    /// </summary>
    /// <param name="loggingHandler">Handler receiving DCV log messages.</param>
    /// <returns>A new <see cref="IDcvAdapter"/> instance.</returns>
    IDcvAdapter Create(DcvCocoaLoggingHandler loggingHandler);
}
