/*
 * Code-behind for the time-stamp template dictionary. Opening a Grid's context menu records its
 * first child TextBox in tb for the Copy item to use, and leaving a box clears its selection.
 */
using DataCache;
using System.Windows;
using System.Windows.Controls;
using c = CustomControl;

namespace View.AddressBook.Chat
{
    /// <summary>
    /// MessageTimeDT.xaml 的交互逻辑
    /// </summary>
    public partial class MessageTimeDT : ResourceDictionary
    {
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            Grid grid = sender as Grid;
            tb = grid.Children[0] as TextBox;
            tb.Focus();
            // While multiple selection is on, handling the event stops the menu from opening.
            if (ChatDC.Instance.SelectContact.MultipleCheck)
            {
                e.Handled = true;
                return;
            }
            // When nothing is selected, all of the text is selected, so Copy copies the whole box.
            if (string.IsNullOrEmpty(tb.SelectedText))
            {
                tb.SelectAll();
            }
            
        }
        TextBox tb;
        private void MICopyTb_Click(object sender, RoutedEventArgs e)
        {
            // Depends on ContextMenuOpening having set tb beforehand.
            Clipboard.SetText(tb.SelectedText);
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tbEx = sender as TextBox;

            tbEx.SelectionLength = 0;
        }
    }
}
