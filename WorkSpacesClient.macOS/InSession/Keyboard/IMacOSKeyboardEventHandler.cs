namespace WorkSpacesClient.macOS.InSession.Keyboard;

/// <summary>
/// Defines the contract for handling keyboard events in a macOS insession.
/// Implementations should provide logic for processing key down and key up events.
/// </summary>
public interface IMacOSKeyboardEventHandler
{
    /// <summary>
    /// Sends a key down event for the specified macOS key code.
    /// </summary>
    /// <param name="keycode">The macOS virtual key code for the key being pressed.This is the raw keycode from macOS that identifies the physical key on the keyboard,
    /// independent of keyboard layout.</param>
    /// <param name="flagModifier">
    /// A 64-bit bitfield representing modifier key states (e.g., Command, Option, Control, Shift).
    /// Should match the `CGEventFlags` representation of macOS keyboard modifiers.Specifies which modifier keys are currently active at the time of this key event:
    /// <para>• 0 = No modifiers (default)</para>
    /// <para>• Can combine multiple modifiers using bitwise OR (|),</para>
    /// <para>For example:</para>
    /// <para>• NSEventModifierFlags.Shift for the Shift key pressed</para>
    /// <para>• NSEventModifierFlags.Command for the Command key pressed</para>
    /// <para>• NSEventModifierFlags.Option for the Option (Alt) key pressed</para>
    /// <para>• NSEventModifierFlags.Control for the Control key pressed</para>
    /// <para>• NSEventModifierFlags.CapsLock for Caps Lock active (toggled on)</para>
    /// <para>• NSEventModifierFlags.NumericPad for numeric keypad key pressed</para>
    /// <para>Combinations: NSEventModifierFlags.Command | NSEventModifierFlags.Shift for Cmd+Shift</para>
    /// </param>
    /// <remarks>
    /// This method is typically used to process keyboard input events in a macOS context,
    /// allowing for custom handling of key down actions such as updating UI state, executing commands, or initiating actions.
    /// </remarks>
    void SendMacKeyCodeDown(ushort keycode, ulong flagModifier = 0);

    /// <summary>
    /// Handles the key up event for the specified macOS key code.
    /// </summary>
    /// <param name="keycode">The macOS virtual key code corresponding to the key that was released.This is the raw keycode from macOS that identifies the physical key on the keyboard,
    /// independent of keyboard layout.</param>
    /// <param name="flagModifier">
    /// A 64-bit bitfield representing modifier key states (e.g., Command, Option, Control, Shift).
    /// Should match the `CGEventFlags` representation of macOS keyboard modifiers.Specifies which modifier keys are currently active at the time of this key event:
    /// <para>• 0 = No modifiers (default)</para>
    /// <para>• Can combine multiple modifiers using bitwise OR (|),</para>
    /// <para>For example:</para>
    /// <para>• NSEventModifierFlags.Shift for the Shift key pressed</para>
    /// <para>• NSEventModifierFlags.Command for the Command key pressed</para>
    /// <para>• NSEventModifierFlags.Option for the Option (Alt) key pressed</para>
    /// <para>• NSEventModifierFlags.Control for the Control key pressed</para>
    /// <para>• NSEventModifierFlags.CapsLock for Caps Lock active (toggled on)</para>
    /// <para>• NSEventModifierFlags.NumericPad for numeric keypad key pressed</para>
    /// <para>Combinations: NSEventModifierFlags.Command | NSEventModifierFlags.Shift for Cmd+Shift</para>
    /// </param>
    /// <remarks>
    /// This method is typically used to process keyboard input events,
    /// allowing for custom handling of key release actions such as updating UI state, executing commands, or performing cleanup.
    /// </remarks>
    void SendMacKeyCodeUp(ushort keycode, ulong flagModifier = 0);
}
