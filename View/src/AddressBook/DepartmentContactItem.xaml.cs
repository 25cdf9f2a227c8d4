/*
 * Department list entry whose avatar click reports the contact over the pipe and opens a
 * ContactDetail for it as an MDI child.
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

using CustomControl;
using Entity;
using System.Windows.Media.Effects;

#endregion

namespace View.AddressBook
{
    public partial class DepartmentContactItem : UserControl
    {
        public DepartmentContactItem()
        {
            InitializeComponent();
        }

        private void ImgAvatar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContactInfo mContactInfo = DataContext as ContactInfo;
            PipeHelper.Instance.SendPipeContent(PipeContentCode.ContactClick, mContactInfo.Id);
            // ShowDetailClose stays true while the detail panel is open. Each ContactDetail
            // handler that closes the panel sets it back to false.
            mContactInfo.ShowDetailClose = true;

            ContactDetail contactInformation = new ContactDetail();
            contactInformation.DataContext = mContactInfo;
            AddressBookHelper.Instance.ShowMdi(contactInformation);
        }
    }
}
