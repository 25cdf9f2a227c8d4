/*
 * A row controls one contact's screen sharing and live sharing, sending pipe messages and updating
 * two numeric state fields on the shared ContactInfo. Both click handlers follow one pattern, and
 * bLiveModel tells them apart ("false" for screen, "true" for live). If either field is 1 or 3,
 * the click is ignored. A field at 0 moves to 3 and sends code 2005. A field at 2 moves to 1 and
 * sends code 2006.
 */
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using View.Pipe;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// ScreenControlItem.xaml 的交互逻辑
    /// </summary>
    public partial class ScreenControlItem : UserControl
    {
        public ScreenControlItem()
        {
            InitializeComponent();            
        }

        private void BNews_MouseEnter(object sender, MouseEventArgs e)
        {
            
        }

        private void BNews_MouseLeave(object sender, MouseEventArgs e)
        {
        }
        
        private void BScreenShare_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContactInfo ci = borderScreenShare.DataContext as ContactInfo;
            // Only the values 0 and 2 get past this check, and that must hold for both fields.
            if (ci.LiveIsOpen == 1 || ci.LiveIsOpen == 3 || ci.ScreenShareIsOpen == 1 || ci.ScreenShareIsOpen == 3)
                return;
            JObject jo = new JObject();
            jo.Add("sUserID", ci.Id);
            jo.Add("bLiveModel", "false");
            if (ci.ScreenShareIsOpen == 0)
            {
                // Example: ScreenShareIsOpen 0 and LiveIsOpen 2. Screen sharing becomes 3, live
                // becomes 1, and 2005 is sent with bLiveModel "false".
                ci.ScreenShareIsOpen = 3;
                if (ci.LiveIsOpen == 2)
                {
                    ci.LiveIsOpen = 1;
                }
                
                PipeHelper.Instance.SendPipeContent(2005, JsonConvert.SerializeObject(jo));
                return;
            }
            else if (ci.ScreenShareIsOpen == 2)
            {
                ci.ScreenShareIsOpen = 1;
                PipeHelper.Instance.SendPipeContent(2006, JsonConvert.SerializeObject(jo));
                return;
            }
             
        }

        private void BLiveShare_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContactInfo ci = borderLiveShare.DataContext as ContactInfo;
            // Same guard as the screen handler, so a click on either border is blocked while
            // either field is 1 or 3.
            if (ci.LiveIsOpen == 1 || ci.LiveIsOpen == 3 || ci.ScreenShareIsOpen == 1 || ci.ScreenShareIsOpen == 3)
                return;
            JObject jo = new JObject();
            jo.Add("sUserID", ci.Id);
            jo.Add("bLiveModel", "true");
            if (ci.LiveIsOpen == 0)
            {
                ci.LiveIsOpen = 3;
                // This mirrors the screen handler with the roles swapped. A screen share at 2 is
                // moved to 1 when live is started from 0.
                if (ci.ScreenShareIsOpen == 2)
                {
                    ci.ScreenShareIsOpen = 1;
                }
                
                PipeHelper.Instance.SendPipeContent(2005, JsonConvert.SerializeObject(jo));
                return;
            }
            else if (ci.LiveIsOpen == 2)
            {
                ci.LiveIsOpen = 1;
                PipeHelper.Instance.SendPipeContent(2006, JsonConvert.SerializeObject(jo));
                return;
            }

        }

    }
}
