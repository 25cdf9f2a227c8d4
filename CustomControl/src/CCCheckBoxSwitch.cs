/*
 * A switch that only reports clicks: a press that starts here and is released over the control
 * raises the bubbling CCCheckBoxSwitchClick event. This class never changes CCCheckBoxSwitchState
 * (false by default), so a handler must set it to flip the switch.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CustomControl
{
    /// <summary>
    /// 自定义开关：点击只触发事件，状态由调用方设置 CCCheckBoxSwitchState
    /// </summary>
    public class CCCheckBoxSwitch : Control
    {
        static CCCheckBoxSwitch()
        {
            // Selects the style keyed by this type from the theme dictionary.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CCCheckBoxSwitch), new FrameworkPropertyMetadata(typeof(CCCheckBoxSwitch)));
        }

        public static readonly DependencyProperty CCCheckBoxSwitchStateProperty = DependencyProperty.Register("CCCheckBoxSwitchState", typeof(bool), typeof(CCCheckBoxSwitch), new PropertyMetadata(false));

        [System.ComponentModel.Description("开关状态")]
        public bool CCCheckBoxSwitchState
        {
            get { return (bool)GetValue(CCCheckBoxSwitchStateProperty); }
            set { SetValue(CCCheckBoxSwitchStateProperty, value); }
        }

        // 在本控件上按下且未离开
        private bool isPressed;

        /// <summary>
        /// Leaving with the button held cancels the click, so returning and then releasing raises
        /// nothing.
        /// </summary>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            this.isPressed = false;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            this.isPressed = true;
            // Marks the press handled so that it does not bubble further up.
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            if (this.isPressed)
                this.RaiseEvent(new RoutedEventArgs(CCCheckBoxSwitch.CCCheckBoxSwitchClickEvent));
            // Reset after every release, so each click needs a fresh press.
            this.isPressed = false;
            e.Handled = true;
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        public static readonly RoutedEvent CCCheckBoxSwitchClickEvent = EventManager.RegisterRoutedEvent("CCCheckBoxSwitchClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CCCheckBoxSwitch));

        [System.ComponentModel.Description("点击事件")]
        public event RoutedEventHandler CCCheckBoxSwitchClick
        {
            add { this.AddHandler(CCCheckBoxSwitchClickEvent, value); }
            remove { this.RemoveHandler(CCCheckBoxSwitchClickEvent, value); }
        }
    }
}
