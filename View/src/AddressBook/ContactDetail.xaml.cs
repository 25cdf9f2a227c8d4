/*
 * Contact detail panel shown as an MDI child through AddressBookHelper and bound to a ContactInfo.
 * It offers viewing the avatar, calling, chatting, navigating and closing. Each action that closes
 * the panel also sets ShowDetailClose back to false, undoing the true value set when a department
 * list item opened it. Calling and navigating report the contact Id to the local client over the
 * pipe.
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
    public partial class ContactDetail : UserControl
    {
        public ContactDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The avatar viewer shares this panel's DataContext, so it shows the same contact, and the
        /// panel stays open behind it.
        /// </summary>
        private void ImgAvatar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AvatarViewer avatarViewer = new AvatarViewer();
            avatarViewer.DataContext = DataContext;
            AddressBookHelper.Instance.ShowMdi(avatarViewer);
        }

        private void BtnCall_CCClick(object sender, RoutedEventArgs e)
        {
            // Only one call may exist at a time. While VoiceDC holds a Voicing entry, the user is
            // asked to hang up first, and the panel stays open with ShowDetailClose unchanged.
            if (DataCache.VoiceDC.Instance.Voicing != null)
            {
                InfoBox.Show(Application.Current.Resources["hangUpCurrentCallFirst"].ToString(), "", MessageBoxButton.OK);
                return;
            }
            AddressBookHelper.Instance.CloseMdi(this);
            //调用本地的PC端拨打电话
            ContactInfo mContactInfo = DataContext as ContactInfo;
            PipeHelper.Instance.SendPipeContent(PipeContentCode.UserCall, mContactInfo.Id);

            // Storing this request in Voicing is what makes the check above refuse any further
            // call until Voicing is null again.
            VoiceInfo _requestVoice = new VoiceInfo();
            _requestVoice.Role = 0;
            _requestVoice.MyContact = mContactInfo;
            DataCache.VoiceDC.Instance.Voicing = _requestVoice;
            VoiceCall.VoiceCallHelper.Instance.ShowMainWindow(null);

            mContactInfo.ShowDetailClose = false;
        }

        /// <summary>
        /// Unlike calling, nothing is sent over the pipe. The chat is created in ChatDC after the
        /// panel closes and before the chat view opens.
        /// </summary>
        private void BtnSendMsg_CCClick(object sender, RoutedEventArgs e)
        {
            ContactInfo mContactInfo = DataContext as ContactInfo;
            AddressBookHelper.Instance.CloseMdi(this);
            DataCache.ChatDC.Instance.CreateChat(mContactInfo);
            AddressBookHelper.Instance.OpenChatUC();
            mContactInfo.ShowDetailClose = false;
        }

        /// <summary>
        /// The contact Id goes to the local client over the pipe, then the panel closes and the
        /// main address book window is hidden.
        /// </summary>
        private void BtnNavigation_CCClick(object sender, RoutedEventArgs e)
        {
            ContactInfo mContactInfo = DataContext as ContactInfo;
            PipeHelper.Instance.SendPipeContent(PipeContentCode.UserNavigation, mContactInfo.Id);
            AddressBookHelper.Instance.CloseMdi(this);
            AddressBookHelper.Instance.HideMainWindow();
            mContactInfo.ShowDetailClose = false;
        }

        /// <summary>
        /// Closing removes the panel and clears ShowDetailClose without any pipe message.
        /// </summary>
        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            AddressBookHelper.Instance.CloseMdi(this);
            ContactInfo mContactInfo = DataContext as ContactInfo;
            mContactInfo.ShowDetailClose = false;
        }
    }
}
