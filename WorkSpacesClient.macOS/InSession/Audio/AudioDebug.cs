/*
 * Audio debug logging; calls and their argument expressions are dropped unless AUDIODEBUG is
 * defined.
 */
using System.Diagnostics;
using WorkSpacesClient.Common.Infrastructure.Diagnostics;

namespace WorkSpacesClient.macOS.InSession.Audio;

public class AudioDebug {
    [Conditional("AUDIODEBUG")]
    public static void Write(string message) {
        Log.Debug("AudioDebug: " + message);
    }
}
