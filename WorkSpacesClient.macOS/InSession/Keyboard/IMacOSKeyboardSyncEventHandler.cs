namespace WorkSpacesClient.macOS.InSession.Keyboard;

/// <summary>
/// Defines the interface for handling keyboard synchronization events on macOS.
/// Extends the basic keyboard event handling capabilities and provides functionality
/// to re-synchronize the lock key states (e.g., Caps Lock, Num Lock, Scroll Lock).
/// </summary>
public interface IMacOSKeyboardSyncEventHandler : IMacOSKeyboardEventHandler, IDisposable
{
    /// <summary>
    /// Re-synchronizes the state of lock keys (such as Caps Lock, Num Lock, or Scroll Lock)
    /// based on the specified macOS modifier flags.
    /// </summary>
    /// <param name="modifierFlags">
    /// A 64-bit bitfield representing modifier key states (e.g., Command, Option, Control, Shift).
    /// Should match the `CGEventFlags` representation of macOS keyboard modifiers.
    /// </param>
    void ReSyncLockKeys(ulong modifierFlags);
}
