using System.Windows.Controls;

namespace View.Messages
{
    /// <summary>
    /// The ring-back tone list page that SystemSetting's preview handler opens over the settings
    /// window. No file shows its content, so it is a blank page.
    /// </summary>
    public class RETURNTONELIST_INFOWithoutPreviewWindow : UserControl
    {
    }
}
