// Stand-in for WPFMediaKit (DirectShow camera control, not served): a plain element that shows
// nothing, and a device list that finds no camera here.
using System.Windows;
using System.Windows.Media;

namespace WPFMediaKit.DirectShow.Controls
{
    public class VideoCaptureElement : FrameworkElement
    {
        public Stretch Stretch { get; set; }
        public string VideoCaptureSource { get; set; }
        public void Play() { }
        public void Pause() { }
        public void Stop() { }
        public void Close() { }
    }

    public static class MultimediaUtil
    {
        public static string[] VideoInputNames { get { return new string[0]; } }
    }
}

namespace WPFMediaKit.DirectShow.MediaPlayers
{
    // The player namespace, imported by View's CameraPreview.
    public enum MediaState { Manual, Play, Stop, Close, Pause }
}
