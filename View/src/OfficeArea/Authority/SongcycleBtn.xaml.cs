/*
 * Steps the music play mode forward on each click. It reads the cached mode from
 * OfficeAreaAuthorityDC and sends the next mode over the pipe as PlaySongByCycle. The handler only
 * sends; it never writes the cached mode itself.
 */
using DataCache;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using View.Pipe;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// SongcycleBtn.xaml 的交互逻辑
    /// </summary>
    public partial class SongcycleBtn : UserControl
    {
        public SongcycleBtn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Modes cycle 1→2→3→4→1, so a cached "3" sends "4". Any other value, including null or
        /// empty, matches no branch and sends nothing.
        /// </summary>
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OfficeAreaAuthorityDC.Instance.MusicPlayMode == "1")
            {
                PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongByCycle, "2");
                return;
            }

            if (OfficeAreaAuthorityDC.Instance.MusicPlayMode == "2")
            {
                PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongByCycle, "3");
                return;
            }

            if (OfficeAreaAuthorityDC.Instance.MusicPlayMode == "3")
            {
                PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongByCycle, "4");
                return;
            }

            // The last case wraps back to "1" and needs no return, since nothing follows it.
            if (OfficeAreaAuthorityDC.Instance.MusicPlayMode == "4")
            {
                PipeHelper.Instance.SendPipeContent((int)PipeHelper.EnumPipeType.PlaySongByCycle, "1");
            }

        }
    }
}
