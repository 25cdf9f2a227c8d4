/*
 * Shows one contact row for choosing meeting-room managers, with the usual hover tint. A click
 * toggles MeetingRoomManagerCheck and keeps OfficeAreaDC's SelectMeetingRoomManagers list, its
 * SelectMeetingRoomManagersCount counter and its NoneMeetingRoomManager flag consistent with each
 * other. No more than 99 managers can be selected.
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

namespace View.OfficeArea
{
    public partial class MeetingRoomManagerItem : UserControl
    {
        public MeetingRoomManagerItem()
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
            ContactInfo contact = this.DataContext as ContactInfo;
            if (contact.MeetingRoomManagerCheck)
            {
                contact.MeetingRoomManagerCheck = false;
                OfficeAreaDC.Instance.SelectMeetingRoomManagers.Remove(contact);
                OfficeAreaDC.Instance.SelectMeetingRoomManagersCount--;
                // When the last manager is unchecked, NoneMeetingRoomManager is set, and the
                // confirm button then sends an empty admin id.
                if (OfficeAreaDC.Instance.SelectMeetingRoomManagers.Count == 0)
                {
                    OfficeAreaDC.Instance.NoneMeetingRoomManager = true;
                }
            }
            else
            {
                // This enforces the cap of 99. With 98 selected, a click adds the 99th. At 99, the
                // click only shows the unable_select_more message and changes nothing.
                if (OfficeAreaDC.Instance.SelectMeetingRoomManagersCount < 99)
                {
                    contact.MeetingRoomManagerCheck = true;
                    OfficeAreaDC.Instance.SelectMeetingRoomManagers.Add(contact);
                    OfficeAreaDC.Instance.SelectMeetingRoomManagersCount++;
                    // Any successful add means at least one manager is selected, so the none flag
                    // is cleared.
                    OfficeAreaDC.Instance.NoneMeetingRoomManager = false;
                }
                else
                {
                    InfoBox.Show(Application.Current.Resources["unable_select_more"].ToString(), "", MessageBoxButton.OK);
                }
            }
        }
    }
}
