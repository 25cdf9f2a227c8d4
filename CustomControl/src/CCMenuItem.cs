/*
 * A MenuItem with one extra dependency property, CCMICornerRadius, which this class only stores;
 * its style is looked up by type.
 */
using System.Windows;
using System.Windows.Controls;

namespace CustomControl
{
    /// <summary>
    /// 自定义菜单项：圆角由所在位置决定（首项上圆角，末项下圆角）
    /// </summary>
    public class CCMenuItem : MenuItem
    {
        static CCMenuItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CCMenuItem), new FrameworkPropertyMetadata(typeof(CCMenuItem)));
        }

        /// <summary>
        /// Defaults to square corners, 0 on every side, when nothing sets it.
        /// </summary>
        public static readonly DependencyProperty CCMICornerRadiusProperty = DependencyProperty.Register("CCMICornerRadius", typeof(CornerRadius), typeof(CCMenuItem), new PropertyMetadata(new CornerRadius(0)));

        [System.ComponentModel.Description("圆角")]
        public CornerRadius CCMICornerRadius
        {
            get { return (CornerRadius)GetValue(CCMICornerRadiusProperty); }
            set { SetValue(CCMICornerRadiusProperty, value); }
        }
    }
}
