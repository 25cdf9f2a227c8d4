/*
 * Flashes a WPF window's caption and taskbar button, or stops the flashing, by filling a
 * FLASHWINFO and passing it to FlashWindowEx.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace CyroTro
{
    /// <summary>
    /// Flashes a window's caption and taskbar button (Win32 FlashWindowEx).
    /// </summary>
    public static class Glitter
    {
        private const uint FLASHW_STOP = 0;
        /// <summary>
        /// Flashes both the caption and the taskbar button; FLASHW_STOP (0) stops the flashing.
        /// </summary>
        private const uint FLASHW_ALL = 3;

        [DllImport("user32.dll")]
        private static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

        public static bool FlashWindow(Window window, uint count)
        {
            return Flash(window, FLASHW_ALL, count);
        }

        public static bool StopFlashingWindow(Window window)
        {
            return Flash(window, FLASHW_STOP, 0);
        }

        private static bool Flash(Window window, uint flags, uint count)
        {
            FLASHWINFO fi = new FLASHWINFO();
            // The API requires cbSize to hold the structure's marshalled size in bytes.
            fi.cbSize = Convert.ToUInt32(Marshal.SizeOf(fi));
            fi.hwnd = new WindowInteropHelper(window).Handle;
            fi.dwFlags = flags;
            fi.uCount = count;
            // Zero makes Windows use the default cursor blink rate between flashes.
            fi.dwTimeout = 0;
            return FlashWindowEx(ref fi);
        }
    }
}
