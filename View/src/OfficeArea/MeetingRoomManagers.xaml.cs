/*
 * Lets the user edit the managers of OfficeAreaDC.Instance.ManagerMeetingRoom, which must be set
 * before the window loads. On load it binds a searchable list to the AddressBookDC contacts and
 * preselects the room's current managers into the shared SelectMeetingRoomManagers list.
 * MeetingRoomManagerItem rows then change that list. Confirm sends the selected Ids and the room
 * AreaId as JSON over the pipe. Closing the window unchecks and clears the shared selection and
 * calls the helper's ClearnMainWindow.
 */
using Common;
using CustomControl;
using DataCache;
using Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using View.Pipe;

namespace View.OfficeArea
{
    /// <summary>
    /// 会议室管理员
    /// </summary>
    public partial class MeetingRoomManagers : Window
    {
        public MeetingRoomManagers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigned in the Loaded handler, which has to run before SbTxt_TextChanged refreshes its
        /// View.
        /// </summary>
        CollectionViewSource cvContact;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            //初始化CollectionViewSource对象
            cvContact = (CollectionViewSource)this.Resources["ContactData"];
            //给CollectionViewSource对象的Source属性赋值
            cvContact.Source = AddressBookDC.Instance.Contacts;

            // The right-hand list shows the shared selection directly, so rows that toggle it
            // update this list too.
            lvSelectedContacts.DataContext = OfficeAreaDC.Instance.SelectMeetingRoomManagers;
            tbForWard.DataContext = OfficeAreaDC.Instance;

            // The counter restarts at zero and is then incremented once per preselected manager,
            // so it ends up equal to the number added.
            OfficeAreaDC.Instance.SelectMeetingRoomManagersCount = 0;

            if (OfficeAreaDC.Instance.ManagerMeetingRoom.Managers.Count > 0)
            {
                foreach (ContactInfo item in OfficeAreaDC.Instance.ManagerMeetingRoom.Managers)
                {
                    // Setting the flag makes the row appear checked, so clicking it next time
                    // takes the unchecking branch in MeetingRoomManagerItem.
                    item.MeetingRoomManagerCheck = true;
                    OfficeAreaDC.Instance.SelectMeetingRoomManagers.Add(item);
                    OfficeAreaDC.Instance.SelectMeetingRoomManagersCount++;
                }
                OfficeAreaDC.Instance.NoneMeetingRoomManager = false;
            }
            else
            {
                OfficeAreaDC.Instance.NoneMeetingRoomManager = true;
            }
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            MeetingRoomManagersHelper.Instance.CloseMainWindow();
        }

        private void SbTxt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Refreshing the view runs ContactData_Filter again for every contact against the
            // current search text.
            cvContact.View.Refresh();
        }

        /// <summary>
        /// A contact matches when the upper-cased search text equals its GroupTag, or when its Name
        /// contains the text (case-sensitive); one with a null Name matches only on its GroupTag.
        /// Items that are not ContactInfo keep WPF's default Accepted = true and are always shown.
        /// </summary>
        private void ContactData_Filter(object sender, FilterEventArgs e)
        {
            string searchText = sbTxt.SearchText;
            ContactInfo contact = e.Item as ContactInfo;
            if (contact != null)
            {
                // An empty or null search shows every contact.
                if (string.IsNullOrEmpty(searchText))
                {
                    e.Accepted = true;
                    return;
                }
                //过滤条件
                if (contact.GroupTag == searchText.ToUpper() || (contact.Name != null && contact.Name.Contains(searchText)))
                {
                    e.Accepted = true;
                }
                else
                {
                    e.Accepted = false;
                }
            }
        }

        private void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            // With no managers, tSetAdminId is sent as an empty string, not an empty array.
            if (OfficeAreaDC.Instance.NoneMeetingRoomManager)
            {
                dict.Add("tSetAdminId", "");
            }
            else
            {
                // Copies the Id of each selected manager in list order. For example, two selected
                // contacts with Ids "a" and "b" give tSetAdminId ["a","b"], sent alongside
                // sMeetingId.
                string[] adminsId = new string[OfficeAreaDC.Instance.SelectMeetingRoomManagers.Count];
                for (int i = 0; i < adminsId.Length; i++)
                {
                    adminsId[i] = OfficeAreaDC.Instance.SelectMeetingRoomManagers[i].Id;
                }
                dict.Add("tSetAdminId", adminsId);
            }
            dict.Add("sMeetingId", OfficeAreaDC.Instance.ManagerMeetingRoom.AreaId);
            string messageInfo = JsonConvert.SerializeObject(dict);
            // The JSON is sent with pipe code 2011, and the window then closes.
            PipeHelper.Instance.SendPipeContent(2011, messageInfo);
            MeetingRoomManagersHelper.Instance.CloseMainWindow();
        }

        private void BtnCacel_CCButtonClick(object sender, RoutedEventArgs e)
        {
            MeetingRoomManagersHelper.Instance.CloseMainWindow();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // Only the flags and the list are reset here; the counter is reset by the Loaded
            // handler the next time the window opens.
            if (OfficeAreaDC.Instance.SelectMeetingRoomManagers.Count > 0)
            {
                foreach (ContactInfo item in OfficeAreaDC.Instance.SelectMeetingRoomManagers)
                {
                    item.MeetingRoomManagerCheck = false;
                }
                OfficeAreaDC.Instance.SelectMeetingRoomManagers.Clear();
            }
            // Called last, after the shared selection has been reset.
            MeetingRoomManagersHelper.Instance.ClearnMainWindow();
        }

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws when the left button is no longer down, and any exception is
                // swallowed so a failed drag has no effect.
                DragMove();
            }
            catch { }
        }

        private void tbUnselectAll_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Resets the list, the counter and the none flag together, which is the same state a
            // click on the last checked row leaves behind.
            if (OfficeAreaDC.Instance.SelectMeetingRoomManagers.Count > 0)
            {
                foreach (ContactInfo item in OfficeAreaDC.Instance.SelectMeetingRoomManagers)
                {
                    item.MeetingRoomManagerCheck = false;
                }
                OfficeAreaDC.Instance.SelectMeetingRoomManagers.Clear();
                OfficeAreaDC.Instance.SelectMeetingRoomManagersCount = 0;
                OfficeAreaDC.Instance.NoneMeetingRoomManager = true;
            }
        }
    }
}
