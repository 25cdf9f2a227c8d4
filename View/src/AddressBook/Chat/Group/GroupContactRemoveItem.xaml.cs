/*
 * A contact row control that tints itself while hovered and, on click, toggles its ContactInfo's
 * check flag, adding it to or removing it from the shared group-edit contact list and moving the
 * shared selection count up or down in step.
 */
using DataCache;
using Entity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace View.AddressBook.Chat.Group {
    /// <summary>
    /// GroupContactRemoveItem.xaml 的交互逻辑
    /// </summary>
    public partial class GroupContactRemoveItem : UserControl {
        public GroupContactRemoveItem() {
            InitializeComponent();
        }

        /// <summary>
        /// Hover tints the row light grey and hides the separator line; MouseLeave restores the
        /// white background and the line.
        /// </summary>
        private void BorderMain_MouseEnter(object sender, MouseEventArgs e) {
            this.gMain.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
            this.rectLine.Fill = Brushes.Transparent;
        }

        private void BorderMain_MouseLeave(object sender, MouseEventArgs e) {
            this.gMain.Background = Brushes.White;
            this.rectLine.Fill = new SolidColorBrush(Color.FromRgb(238, 239, 242));
        }

        private void BorderMain_MouseDown(object sender, MouseButtonEventArgs e) {
            ContactInfo ci = this.DataContext as ContactInfo;
            // Contacts with GroupEnabled false ignore clicks, so neither the list nor the count
            // changes.
            if (!ci.GroupEnabled)
                return;

            // Each click flips the check flag and updates both the list and the count together,
            // keeping all three in step.
            if (ci.GroupCheck) {
                ci.GroupCheck = false;
                AddressBookDC.Instance.GroupEditContacts.Remove(ci);
                AddressBookDC.Instance.SelectGroupCount--;
            }
            else {
                ci.GroupCheck = true;
                AddressBookDC.Instance.GroupEditContacts.Add(ci);
                AddressBookDC.Instance.SelectGroupCount++;
            }
        }
    }
}
