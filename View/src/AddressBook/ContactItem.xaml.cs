/*
 * Contact list row that tracks hover and selection on its bound ContactInfo through
 * ContactItemSelectState. Mouse enter and leave move that state between the hovered and unhovered
 * forms of idle and selected. A left click records the contact as AddressBookDC.SelectContact and
 * reports the click to the local client over the pipe.
 */
#region NameSpace

#region System

using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using View.Pipe;


#endregion

using DataCache;
using Entity;

using View.VoiceCall;
using System.Windows.Media.Effects;

#endregion

namespace View.AddressBook
{
    public partial class ContactItem : UserControl
    {
        public ContactItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The select states are 0 idle, 1 hovered, 2 selected and 3 selected while hovered. An
        /// item that matches SelectContact counts as selected even when its stored state is not 2.
        /// A container without a contact DataContext is skipped, as on leave.
        /// </summary>
        private void BorderMain_MouseEnter(object sender, MouseEventArgs e)
        {
            ContactInfo mContactInfo = DataContext as ContactInfo;
            if (mContactInfo == null)
            {
                return;
            }
            if (mContactInfo.ContactItemSelectState == 2 || mContactInfo == DataCache.AddressBookDC.Instance.SelectContact)
            {
                mContactInfo.ContactItemSelectState = 3;
            }
            else
            {
                mContactInfo.ContactItemSelectState = 1;
            }
        }

        /// <summary>
        /// Leave reverses enter: state 3 drops back to 2 and every other state becomes 0. So over
        /// one hover a selected item goes 2 to 3 to 2, and an idle item goes 0 to 1 to 0.
        /// </summary>
        private void BorderMain_MouseLeave(object sender, MouseEventArgs e)
        {
            ContactInfo mContactInfo = DataContext as ContactInfo;
            if (mContactInfo != null)
            {
                if (mContactInfo.ContactItemSelectState == 3)
                {
                    mContactInfo.ContactItemSelectState = 2;
                }
                else
                {
                    mContactInfo.ContactItemSelectState = 0;
                }
            }
        }

        /// <summary>
        /// The click sends ContactClick with the Id and makes this contact SelectContact without
        /// touching ContactItemSelectState. On the next mouse enter, the match with SelectContact
        /// makes the state 3.
        /// </summary>
        private void BorderMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContactInfo mContactInfo = DataContext as ContactInfo;
            PipeHelper.Instance.SendPipeContent(PipeContentCode.ContactClick, mContactInfo.Id);
            DataCache.AddressBookDC.Instance.SelectContact = mContactInfo;
        }
    }
}
