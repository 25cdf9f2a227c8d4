/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace CyroTro.Other
{
    public partial class VideoUpLoad : UserControl
    {
        public VideoUpLoad()
        {
            InitializeComponent();
        }
    }
}
