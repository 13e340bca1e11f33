/*
 * Relays SystemEvents' clock and power mode notifications as static events with a null sender, the
 * power mode cast to CoreLib's enum.
 */
namespace CoreLib
{
    using System;
    using Microsoft.Win32;

    /// <summary>
    /// Values as in Microsoft.Win32.PowerModes.
    /// </summary>
    public enum PowerModeChangeType
    {
        Resume = 1,
        StatusChange,
        Suspend
    }

    public class PowerModeEventArgs : EventArgs
    {
        public PowerModeChangeType ChangeType { get; set; }
    }

    /// <summary>
    /// Hands on the system's clock and power notifications.
    /// </summary>
    public static class MessageLoop
    {
        public static event EventHandler TimeChanged;

        public static event EventHandler<PowerModeEventArgs> PowerModeChanged;

        /// <summary>
        /// Runs on first touch of the class, hooking SystemEvents once for the process.
        /// </summary>
        static MessageLoop()
        {
            SystemEvents.TimeChanged += (s, e) => TimeChanged?.Invoke(null, e);
            // The cast keeps each mode only because the enum's numbers match PowerModes.
            SystemEvents.PowerModeChanged += (s, e) =>
                PowerModeChanged?.Invoke(null, new PowerModeEventArgs { ChangeType = (PowerModeChangeType)e.Mode });
        }
    }
}
