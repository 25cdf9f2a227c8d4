/*
 * Drives the microphone window, whose header buttons send open-all and close-all microphone
 * requests through the pipe helper. Its name-group tags and the contact list's scrolling keep each
 * other in step: clicking a tag selects it and scrolls its group into view, and scrolling selects
 * the tag of the contacts in view. The selectedNameGroup field carries the one selected tag
 * between both handlers, and bound data come from the shared OfficeAreaAuthorityDC instance.
 */
using Entity;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Linq;
using View.Pipe;
using DataCache;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// MicrophoneWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MicrophoneWindow : Window
    {
        /// <summary>
        /// Grouped view over the contacts; its View.Groups are searched by tag name to find where
        /// to scroll.
        /// </summary>
        CollectionViewSource viewSource;
        /// <summary>
        /// The tag this window last selected, so selecting another can clear it first; null when
        /// none is open.
        /// </summary>
        NAMEGROUPTAG selectedNameGroup;

        public MicrophoneWindow()
        {
            InitializeComponent();
            this.DataContext = OfficeAreaAuthorityDC.Instance;
            // Looked up after InitializeComponent, which loads the window's XAML resources; null
            // if the resource is not a CollectionViewSource.
            viewSource = this.FindResource("MicrophoneContactData") as CollectionViewSource;
        }

        #region 头部

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try { this.DragMove(); }
            catch { }
        }
        
        /// <summary>
        /// 一键开启所有人的麦克风
        /// </summary>
        private void BtnOpenAll_CCButtonClick(object sender, RoutedEventArgs e)
        {
            PipeHelper.Instance.SendPipeContent(PipeMessageType.SinkMicphoneOpen, "");
        }

        /// <summary>
        /// 一键关闭所有人的麦克风
        /// </summary>
        private void BtnCloseAll_CCButtonClick(object sender, RoutedEventArgs e)
        {
            PipeHelper.Instance.SendPipeContent(PipeMessageType.SinkMicphoneClose, "");
        }

        /// <summary>
        /// 最小化
        /// </summary>
        private void BtnMin_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            MicrophoneHelper.Instance.CloseMainWindow();
        }

        #endregion

        #region 名字分组
        /// <summary>
        /// 点击人名分组
        /// </summary>
        private void NameGroupTagItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NAMEGROUPTAG ngt = (sender as NameGroupTagItem).DataContext as NAMEGROUPTAG;
            // Tags without children are ignored: they neither change the selection nor scroll.
            if (ngt.HaveChildren)
            {
                if (ngt.IsSelected)//关闭组
                {
                    ngt.IsSelected = false;
                    selectedNameGroup = null;
                    return;
                }
                //之前有打开过一个组
                if (selectedNameGroup != null)
                {
                    selectedNameGroup.IsSelected = false;
                }
                ngt.IsSelected = true;
                selectedNameGroup = ngt;


                //移动到此组位置
                CollectionViewGroup cvg = viewSource.View.Groups.OfType<CollectionViewGroup>().FirstOrDefault(group => group.Name.Equals(ngt.Name));
                // The group is matched by Name against the tag's Name, then its GroupItem is taken
                // from the list's container generator.
                var groupItem = lvContacts.ItemContainerGenerator.ContainerFromItem(cvg) as GroupItem;
                groupItem.BringIntoView();
            }
        }

        /// <summary>
        /// 滚动列表联动分组
        /// </summary>
        private void SvContacts_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (lvContacts.Items != null && lvContacts.Items.Count > 0)
            {
                // Each visible item may switch the selection, so the tag left selected belongs to
                // the last visible item; with items 10 to 15 shown, 10 to 12 in group A and 13 to
                // 15 in B, the loop ends with B selected.
                for (int i = 0; i < lvContacts.Items.Count; i++)
                {
                    var container = lvContacts.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;

                    if (IsUserVisible(container, lvContacts))
                    {
                        ContactInfo ci = lvContacts.Items[i] as ContactInfo;
                        NAMEGROUPTAG g = OfficeAreaAuthorityDC.Instance.MicrophoneNameGroup.FirstOrDefault(p => p.Name == ci.GroupTag);
                        // Only a change of group touches IsSelected, so scrolling within one group
                        // leaves the tags alone.
                        if (!g.IsSelected)
                        {
                            if (selectedNameGroup != null)
                            {
                                selectedNameGroup.IsSelected = false;
                            }
                            g.IsSelected = true;
                            selectedNameGroup = g;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An element counts as visible when its top-left or bottom-right corner, mapped into the
        /// container's coordinates, lies inside the container; in a 300-high list an item at y 280
        /// and 40 high counts, as (0, 280) lies inside.
        /// </summary>
        bool IsUserVisible(FrameworkElement element, FrameworkElement container)
        {
            // Containers not generated yet come back null and count as not shown.
            if (element == null || !element.IsVisible)
                return false;

            Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
        }
        #endregion

        private void Window_Closed(object sender, EventArgs e)
        {
            MicrophoneHelper.Instance.ClearnMainWindow();
        }
    }
}
