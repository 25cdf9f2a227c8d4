/*
 * A tag item control that only loads its markup, and its left-click handler does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace View.OfficeArea.Authority
{
    /// <summary>
    /// NameGroupTagItem.xaml 的交互逻辑
    /// </summary>
    public partial class NameGroupTagItem : UserControl
    {
        public NameGroupTagItem()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The body is empty, so a left click does nothing in this code.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
        }
    }
}
