using System.Windows.Input;

namespace CyroTro
{
    /// <summary>
    /// Turns a WPF key into the Win32 virtual-key code the engine takes. A letter is sent as its
    /// lower-case character code unless Shift or Caps Lock (not both) makes it upper case.
    /// </summary>
    public static class KeyCodeUtility
    {
        public static int ChangeKeyCode(Key key, ModifierKeys modifiers, bool capsOn)
        {
            int code = KeyInterop.VirtualKeyFromKey(key);
            bool shift = (modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
            if (key >= Key.A && key <= Key.Z && shift == capsOn)
            {
                code += 'a' - 'A';
            }
            return code;
        }
    }
}
