using System.Windows;
using System.Windows.Media;

namespace CyroTro
{
    /// <summary>
    /// Covers the scene area while the engine loads; TDWindow owns and places it. It closes itself
    /// when the engine opens the door (event 4003, or 3998).
    /// </summary>
    public class Loading : Window
    {
        public Loading()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            Background = Brushes.Black;
            TDManager.MeetingSceneEventListener.OpenDoor += MeetingSceneEventListener_OpenDoor;
        }

        private void MeetingSceneEventListener_OpenDoor()
        {
            TDManager.MeetingSceneEventListener.OpenDoor -= MeetingSceneEventListener_OpenDoor;
            Dispatcher.Invoke(Close);
        }
    }
}
