/*
 * Code-behind for a resource dictionary of message templates. When a Grid's context menu opens,
 * its first child TextBox is stored in the tb field, which the Copy item then reads. Losing focus
 * clears a box's selection.
 */
using DataCache;
using System.Windows;
using System.Windows.Controls;
using c = CustomControl;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// GroupSystemMessageDT.xaml 的交互逻辑
    /// </summary>
    public partial class GroupSystemMessageDT : ResourceDictionary
    {
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Grid grid = sender as Grid;
            tb = grid.Children[0] as TextBox;
            tb.Focus();
            // In multiple-selection mode the menu is suppressed by marking the event as handled.
            if (ChatDC.Instance.SelectContact.MultipleCheck)
            {
                e.Handled = true;
                return;
            }
            // With nothing selected, the whole text is selected so that Copy takes all of it.
            if (string.IsNullOrEmpty(tb.SelectedText))
            {
                tb.SelectAll();
            }
            
        }
        TextBox tb;
        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(tb.SelectedText);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tbEx = sender as TextBox;

            tbEx.SelectionLength = 0;
        }
    }
}
