/*
 * One music row sends play or stop commands for its song over the pipe and changes the row's
 * SMusicState directly. Each handler reads the row's RECEIVE4110Bind from DataContext. The play
 * and stop handlers send PlaySongBySMusicId with the song's SMusicId. The other two handlers only
 * write a state value and send nothing.
 */
using Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using View.Pipe;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// MusicItem.xaml 的交互逻辑
    /// </summary>
    public partial class MusicItem : UserControl
    {
        public MusicItem()
        {
            InitializeComponent();
        }

        private void Imgbf_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RECEIVE4110Bind r4b = this.DataContext as RECEIVE4110Bind;
            JObject jo = new JObject();
            jo.Add("sMusicId", r4b.SMusicId);
            // The flag is the string "true" here and "false" in the stop handler. The key is
            // spelled exactly as written.
            jo.Add("bPalyOrStop", "true");
            PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongBySMusicId, JsonConvert.SerializeObject(jo));
        }

        private void Imgzt_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RECEIVE4110Bind r4b = this.DataContext as RECEIVE4110Bind;
            JObject jo = new JObject();
            jo.Add("sMusicId", r4b.SMusicId);
            jo.Add("bPalyOrStop", "false");
            PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongBySMusicId, JsonConvert.SerializeObject(jo));
        }

        private void Imgxz_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RECEIVE4110Bind r4b = this.DataContext as RECEIVE4110Bind;
            // This only sets SMusicState to "3" on the bound object, and no pipe message is sent.
            r4b.SMusicState = "3";
        }

        private void Imgwxz_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RECEIVE4110Bind r4b = this.DataContext as RECEIVE4110Bind;
            // This sets SMusicState to "2", the value the handler above replaces with "3".
            r4b.SMusicState = "2";
        }
    }
}
