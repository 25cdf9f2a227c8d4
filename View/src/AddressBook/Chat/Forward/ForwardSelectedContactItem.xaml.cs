/*
 * Shows one contact row in the forward-target picker. Hovering tints the row and hides its
 * separator line, and leaving restores both. A click toggles the contact's ForwardCheck flag, adds
 * it to or removes it from the shared AddressBookDC.Instance.ForwardContacts list, and adjusts
 * SelectForwardCount, so all three change together.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using CustomControl;
using Common;
using Entity;
using DataCache;

namespace View.AddressBook.Chat.Forward
{
    public partial class ForwardSelectedContactItem : UserControl
    {
        public ForwardSelectedContactItem()
        {
            InitializeComponent();
        }

        private void BorderMain_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            gMain.Background = new SolidColorBrush(Color.FromRgb(245, 245, 245));
            rectLine.Fill = Brushes.Transparent;
        }

        private void BorderMain_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            gMain.Background = Brushes.White;
            rectLine.Fill = new SolidColorBrush(Color.FromRgb(238, 239, 242));
        }

        private void BorderMain_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // DataContext is the ContactInfo bound to this row, so the flag changed here is the
            // one the row's bindings read.
            ContactInfo contact = this.DataContext as ContactInfo;

            if (contact.ForwardCheck)
            {
                contact.ForwardCheck = false;
                DataCache.AddressBookDC.Instance.ForwardContacts.Remove(contact);
                // The counter moves by one alongside each list change, so it tracks how many
                // contacts are checked without a recount.
                DataCache.AddressBookDC.Instance.SelectForwardCount--;
            }
            else
            {
                contact.ForwardCheck = true;
                DataCache.AddressBookDC.Instance.ForwardContacts.Add(contact);
                DataCache.AddressBookDC.Instance.SelectForwardCount++;
            }
        }
    }
}
