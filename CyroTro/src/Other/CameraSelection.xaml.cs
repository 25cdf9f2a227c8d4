/*
 * Lets the user pick a video input device and starts a live show with it through the 3D interface,
 * using the stream address given to the constructor. On load it fills the combo box from
 * MultimediaUtil.VideoInputNames and selects the first entry, or shows a notice and closes itself
 * when no device is found. Two static close events, one on TDManager.MeetingSceneEventListener and
 * one on PipeHelper, close the control through TDHelper.CloseMdi. They are attached on load and
 * while the control is visible, and detached on unload or when it is hidden.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using CyroTro.Helper;
using CustomControl;
using Meeting3D;
using WPFMediaKit.DirectShow.Controls;
using CyroTro.Pipe;

namespace CyroTro.Other
{
    /// <summary> 选择摄像头的UserControl类 </summary>
    public partial class CameraSelection : UserControl
    {
        #region 成员变量
        /// <summary>视频流地址</summary>
        string url;
        #endregion
        /// <summary> 选择摄像头的UserControl构造方法 </summary>
        /// <param name="liveShowUrl">直播地址</param>
        public CameraSelection(string liveShowUrl)
        {
            InitializeComponent();
            // Kept for the confirm button, where it becomes the second argument of StartLiveShow.
            url = liveShowUrl;
        }

        #region 关闭方区
        private void PipeHelper_CloseCameraSelection()
        {
            TDHelper.Instance.CloseMdi(this);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            TDManager.MeetingSceneEventListener.CloseCameraSelection += MeetingSceneEventListener_CloseCameraSelection;
            PipeHelper.CloseCameraSelection += PipeHelper_CloseCameraSelection;
            //加载所有摄像头
            string[] cameraArr = MultimediaUtil.VideoInputNames;
            // A null list and an empty list both count as no camera; the control closes itself and
            // returns before the combo box gets any items.
            if (cameraArr == null || cameraArr.Length == 0)
            {
                InfoBox.Show("没有检测到摄像头，请连接摄像头", "提示", MessageBoxButton.OK);
                TDHelper.Instance.CloseMdi(this);
                return;
            }

            //显示所有摄像头
            cbCamera.ItemsSource = cameraArr;

            //默认选中第一项
            cbCamera.SelectedIndex = 0;
        }
        #endregion

        #region 按钮区
        private unsafe void BtnConfirm_CCButtonClick(object sender, RoutedEventArgs e)
        {
            // SelectedValue is the chosen camera name; it is passed as the live-show name, and the
            // two ANSI buffers are freed once the engine call returns.
            IntPtr cameraAddr = Marshal.StringToHGlobalAnsi(cbCamera.SelectedValue.ToString());
            // A null url gives IntPtr.Zero here, which reaches StartLiveShow as a null pointer and
            // is then passed to FreeHGlobal.
            IntPtr urlAddr = Marshal.StringToHGlobalAnsi(url);
            //大管开启直播
            TDManager.Instance.m_3dInterface.StartLiveShow((sbyte*)cameraAddr.ToPointer(), (sbyte*)urlAddr.ToPointer());
            Marshal.FreeHGlobal(cameraAddr);
            Marshal.FreeHGlobal(urlAddr);
            //关闭子窗口
            TDHelper.Instance.CloseMdi(this);
        }
        #endregion

        #region 卸载事件
        /// <summary>
        /// Detaching from both static events on unload means neither static event keeps a reference
        /// to this control.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            TDManager.MeetingSceneEventListener.CloseCameraSelection -= MeetingSceneEventListener_CloseCameraSelection;
            PipeHelper.CloseCameraSelection -= PipeHelper_CloseCameraSelection;
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding unsubscribes both close handlers and showing subscribes them again; until
            // the control has loaded, UserControl_Loaded subscribes them instead.
            TDManager.MeetingSceneEventListener.CloseCameraSelection -= MeetingSceneEventListener_CloseCameraSelection;
            PipeHelper.CloseCameraSelection -= PipeHelper_CloseCameraSelection;
            if ((bool)e.NewValue && IsLoaded)
            {
                TDManager.MeetingSceneEventListener.CloseCameraSelection += MeetingSceneEventListener_CloseCameraSelection;
                PipeHelper.CloseCameraSelection += PipeHelper_CloseCameraSelection;
            }
        }

        private void MeetingSceneEventListener_CloseCameraSelection()
        {
            TDHelper.Instance.CloseMdi(this);
        }
        #endregion
    }
}
