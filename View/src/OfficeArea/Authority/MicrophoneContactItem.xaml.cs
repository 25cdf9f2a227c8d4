/*
 * A toggle switch sets a contact's microphone on or off and reports the change over the pipe as
 * JSON. It carries the contact's Id in sUserID and the new state as the string "true" or "false".
 * The control's Tag picks the message code. Turning a microphone off also drops the contact from
 * the shared raised-hands list in OfficeAreaAuthorityDC.
 */
using DataCache;
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using View.Pipe;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// MicrophoneContactItem.xaml 的交互逻辑
    /// </summary>
    public partial class MicrophoneContactItem : UserControl
    {
        public MicrophoneContactItem()
        {
            InitializeComponent();
        }
        private void CccbsMicrophone_CCCheckBoxSwitchClick(object sender, RoutedEventArgs e)
        {
            // The switch's DataContext is the ContactInfo that this row shows.
            ContactInfo ci = ((sender as CustomControl.CCCheckBoxSwitch).DataContext as ContactInfo);
            // The switch's current state decides the direction. On means this click turns the
            // microphone off, and off means it turns it on.
            if (cccbsMicrophone.CCCheckBoxSwitchState)
            {
                ci.MicrophoneState = false;
                cccbsMicrophone.CCCheckBoxSwitchState = false;
                // Raised hands are matched by Id, not by reference. That way a different
                // ContactInfo instance for the same user is still removed.
                ContactInfo c = OfficeAreaAuthorityDC.Instance.RaisehandsContacts.FirstOrDefault(p => p.Id == ci.Id);
                if (c != null)
                    OfficeAreaAuthorityDC.Instance.RaisehandsContacts.Remove(c);
                JObject jo = new JObject();
                jo.Add("sUserID", ci.Id);
                jo.Add("bIsOpenVoice", "false");
                // A Tag of "0" sends code 2002. Any other Tag sends 2000. Both branches below use
                // this same rule.
                if (this.Tag.ToString() == "0")
                {
                    PipeHelper.Instance.SendPipeContent(2002, JsonConvert.SerializeObject(jo));
                }
                else
                {
                    PipeHelper.Instance.SendPipeContent(2000, JsonConvert.SerializeObject(jo));
                }
            }
            else
            {
                // Turning the microphone on leaves the raised-hands list as it is.
                ci.MicrophoneState = true;
                cccbsMicrophone.CCCheckBoxSwitchState = true;
                
                JObject jo = new JObject();
                jo.Add("sUserID", ci.Id);
                jo.Add("bIsOpenVoice", "true");
                if (this.Tag.ToString() == "0")
                {
                    PipeHelper.Instance.SendPipeContent(2002, JsonConvert.SerializeObject(jo));
                }
                else
                {
                    PipeHelper.Instance.SendPipeContent(2000, JsonConvert.SerializeObject(jo));
                }
            }
        }
    }
}
