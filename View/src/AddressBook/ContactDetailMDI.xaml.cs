/*
 * Shows the detail panel for the ContactInfo in DataContext inside AddressBookHelper's MDI host.
 * Clicking the avatar opens an AvatarViewer that shares the same DataContext. Call is refused
 * while VoiceDC already holds a call; otherwise it sends a UserCall pipe message with the contact
 * Id, records an outgoing VoiceInfo and opens the voice-call window. Send Message creates a chat
 * through ChatDC, Navigation sends a UserNavigation pipe message and hides the main window, and
 * every action closes the panel.
 */
using CustomControl;
using Entity;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using DataCache;
using Common;
using View.AddressBook;
using View.VoiceCall;
using View.Pipe;

namespace View.AddressBook
{
    public partial class ContactDetailMDI : UserControl
    {
        public ContactDetailMDI()
        {
            InitializeComponent();
        }

        private void ImgAvatar_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            //查看头像
            AvatarViewer av = new AvatarViewer();
            av.DataContext = this.DataContext;
            AddressBookHelper.Instance.ShowMdi(av);
        }

        private void BtnCall_CCClick(object sender, RoutedEventArgs e)
        {
            //拨打电话
            if (VoiceDC.Instance.Voicing != null)
            {
                // The warning text comes from the application resource key hangUpCurrentCallFirst,
                // and no call is started.
                InfoBox.Show(Application.Current.Resources["hangUpCurrentCallFirst"].ToString(), "", MessageBoxButton.OK);
                return;
            }
            // The panel closes before the call starts, so it is no longer shown behind the voice
            // window.
            AddressBookHelper.Instance.CloseMdi(this);
            ContactInfo contact = this.DataContext as ContactInfo;
            PipeHelper.Instance.SendPipeContent(PipeContentCode.UserCall, contact.Id);
            VoiceInfo voiceInfo = new VoiceInfo();
            voiceInfo.Role = 0;//主动拨打
            voiceInfo.MyContact = contact;
            // Storing the VoiceInfo makes Voicing non-null, which is the condition that makes this
            // handler refuse a second call.
            VoiceDC.Instance.Voicing = voiceInfo;
            VoiceCallHelper.Instance.ShowMainWindow(null);
        }

        private void BtnSendMsg_CCClick(object sender, RoutedEventArgs e)
        {
            ContactInfo contact = this.DataContext as ContactInfo;
            // The panel closes first, then ChatDC creates the chat for this contact before the
            // chat view is opened.
            AddressBookHelper.Instance.CloseMdi(this);
            //通知MainContent新建联系人对话框
            ChatDC.Instance.CreateChat(contact);
            AddressBookHelper.Instance.OpenChatUC();
        }

        private void BtnNavigation_CCClick(object sender, RoutedEventArgs e)
        {
            PipeHelper.Instance.SendPipeContent(PipeContentCode.UserNavigation, (this.DataContext as ContactInfo).Id);
            AddressBookHelper.Instance.CloseMdi(this);
            AddressBookHelper.Instance.HideMainWindow();
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            // Clearing ShowDetailClose on the contact records that its detail panel has been
            // closed.
            AddressBookHelper.Instance.CloseMdi(this);
            (this.DataContext as ContactInfo).ShowDetailClose = false;
        }
    }
}
