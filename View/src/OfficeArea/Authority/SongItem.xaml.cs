/*
 * Sends a play or stop request for one song over the pipe. Each button takes its song from its
 * DataContext. The click handler packs that song's SMusicId and a flag string into JSON and sends
 * it as PlaySongBySMusicId.
 */
using Entity;
using Newtonsoft.Json.Linq;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using View.Pipe;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// SongItem.xaml 的交互逻辑
    /// </summary>
    public partial class SongItem : UserControl
    {
        public SongItem()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // The button's DataContext must be a RECEIVE4110Bind. Any other type leaves sItem
            // null, and reading SMusicId then throws.
            RECEIVE4110Bind sItem = btn.DataContext as RECEIVE4110Bind;
            // A Uid of "1" sends bPalyOrStop as the string "true"; every other Uid sends "false".
            if (btn.Uid == "1")
            {
                JObject mItem = new JObject();
                mItem.Add("sMusicId", sItem.SMusicId);
                mItem.Add("bPalyOrStop", "true");
                PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongBySMusicId, JsonConvert.SerializeObject(mItem));
            }
            else
            {
                JObject mItem = new JObject();
                mItem.Add("sMusicId", sItem.SMusicId);
                mItem.Add("bPalyOrStop", "false");
                PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongBySMusicId, JsonConvert.SerializeObject(mItem));
            }
        }
    }
}
