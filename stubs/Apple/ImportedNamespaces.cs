// Stand-in for Apple's CoreImage, CoreText, AVFoundation, AudioToolbox and Network bindings (.NET for macOS): the project only imports them.
// A namespace exists in an assembly only through a type, hence one internal marker each.
namespace CoreImage
{
    internal static class Namespace
    {
    }
}

namespace CoreText
{
    internal static class Namespace
    {
    }
}

namespace AVFoundation
{
    internal static class Namespace
    {
    }
}

namespace AudioToolbox
{
    internal static class Namespace
    {
    }
}

namespace Network
{
    internal static class Namespace
    {
    }
}
