/*
 * Holds the fields of the Win32 FLASHWINFO structure, which FlashWindowEx reads to flash a window.
 */
using System;

//windows的一些接口定义

namespace View.MeetingMain
{
    public struct FLASHWINFO
    {
        public uint cbSize;
        public IntPtr hwnd;
        public uint dwFlags;
        public uint uCount;
        public uint dwTimeout;
    }
}
