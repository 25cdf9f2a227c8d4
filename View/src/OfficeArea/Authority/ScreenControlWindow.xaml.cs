/*
 * Shows the contacts of OfficeAreaAuthorityDC.Instance in a list grouped through the
 * "ScreenControlContactData" view source, beside a row of name-group tags. Clicking a tag scrolls
 * its group into view, and scrolling the list moves the tag selection to the group of the contacts
 * on screen. Both paths share selectedNameGroup. Closing runs through the shared
 * ScreenControlWindowHelper.
 */
using CustomControl;
using DataCache;
using Entity;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// Interaction logic for ScreenControlWindow.xaml
    /// </summary>
    public partial class ScreenControlWindow : Window
    {
        /// <summary>
        /// The tag these handlers last marked; each handler clears its IsSelected before replacing
        /// it, so they keep one tag selected.
        /// </summary>
        private NAMEGROUPTAG selectedNameGroup;
        private CollectionViewSource viewSource;
        public ScreenControlWindow()
        {
            InitializeComponent();
            DataContext = OfficeAreaAuthorityDC.Instance;
            // Its grouped View is searched when a tag is clicked, to find the group to scroll to.
            viewSource = FindResource("ScreenControlContactData") as CollectionViewSource;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is no longer pressed, and the empty catch
            // ignores that.
            try
            {
                this.DragMove();
            }
            catch { }
        }

        private void BtnMin_CCImageButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void BtnClose_CCClick(object sender, RoutedEventArgs e)
        {
            // Closing goes through the helper rather than Close(), and Window_Closed reports to
            // the same helper.
            ScreenControlWindowHelper.Instance.CloseMainWindow();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            ScreenControlWindowHelper.Instance.ClearnMainWindow();
        }

        private void NameGroupTagItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            NAMEGROUPTAG ngt = (sender as NameGroupTagItem).DataContext as NAMEGROUPTAG;
            // Tags without children do nothing when clicked.
            if (ngt.HaveChildren)
            {
                //点击字符组标签
                if (ngt.IsSelected)
                {
                    //删除动作
                    ngt.IsSelected = false;
                    selectedNameGroup = null;
                }
                else
                {
                    //增加动作
                    if (selectedNameGroup != null)
                    {
                        selectedNameGroup.IsSelected = false;
                    }
                    ngt.IsSelected = true;
                    selectedNameGroup = ngt;

                    // Group names must equal tag names, since a tag finds its group by matching
                    // Name.
                    CollectionViewGroup cvg = viewSource.View.Groups.OfType<CollectionViewGroup>().FirstOrDefault(group => group.Name.Equals(ngt.Name));
                    GroupItem selectedGroup = lvContacts.ItemContainerGenerator.ContainerFromItem(cvg) as GroupItem;
                    selectedGroup.BringIntoView();
                }
            }
        }

        /// <summary>
        /// Each visible contact makes its own group's tag selected, so the last visible contact in
        /// index order decides the final tag. With A1, A2 and B1 on screen, A is selected first,
        /// then B.
        /// </summary>
        private void SvContacts_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (lvContacts.Items != null && lvContacts.Items.Count > 0)
            {
                for (int i = 0; i < lvContacts.Items.Count; i++)
                {
                    // ContainerFromIndex gives null for items with no container, and IsUserVisible
                    // treats null as not visible.
                    if (IsUserVisible(lvContacts.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement, lvContacts))
                    {
                        ContactInfo ci = lvContacts.Items[i] as ContactInfo;
                        NAMEGROUPTAG g = OfficeAreaAuthorityDC.Instance.ScreenControlNameGroup.FirstOrDefault(p => p.Name == ci.GroupTag);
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

        private bool IsUserVisible(FrameworkElement element, FrameworkElement container)
        {
            if (element == null || !element.IsVisible)
                return false;

            // Maps the element's rectangle into the container's coordinates so both rectangles can
            // be compared.
            Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            //Check if bounds of control intersects with bounds of container
            return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
        }
    }
}
