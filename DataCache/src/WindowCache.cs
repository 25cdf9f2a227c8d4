/*
 * A static list of window handles shared across the whole process.
 */
using System;
using System.Collections.Generic;

namespace DataCache
{
    public class WindowCache
    {
        public static List<IntPtr> LoadedWindowHandlers = new List<IntPtr>();
    }
}
