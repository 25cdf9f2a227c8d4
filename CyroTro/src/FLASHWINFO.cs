/*
 * Field-for-field layout of the Win32 FLASHWINFO structure used for window-flashing calls.
 */
using System;

namespace CyroTro
{
    public struct FLASHWINFO
    {
        public UInt32 cbSize;
        public IntPtr hwnd;
        public UInt32 dwFlags;
        public UInt32 uCount;
        public UInt32 dwTimeout;
    }
}
