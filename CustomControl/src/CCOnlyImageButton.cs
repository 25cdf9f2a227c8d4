/*
 * A bare clickable control with no visual properties of its own. A press that starts here and is
 * released over it raises the bubbling CCOnlyImageButtonClick event. Leaving in between clears
 * isPressed, so no click follows.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CustomControl
{
    /// <summary>
    /// 自定义纯图片按钮：外观全由模板与样式给出
    /// </summary>
    public class CCOnlyImageButton : Control
    {
        static CCOnlyImageButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CCOnlyImageButton), new FrameworkPropertyMetadata(typeof(CCOnlyImageButton)));
        }

        // 在本控件上按下且未离开
        private bool isPressed;

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            this.isPressed = false;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            this.isPressed = true;
            // Handled keeps the press from reaching parent elements' handlers.
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // A release without a matching press here raises nothing.
            if (this.isPressed)
                this.RaiseEvent(new RoutedEventArgs(CCOnlyImageButton.CCOnlyImageButtonClickEvent));
            // Reset on every release, so each click needs a new press.
            this.isPressed = false;
            e.Handled = true;
        }

        /// <summary>
        /// 点击事件
        /// </summary>
        public static readonly RoutedEvent CCOnlyImageButtonClickEvent = EventManager.RegisterRoutedEvent("CCOnlyImageButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CCOnlyImageButton));

        [System.ComponentModel.Description("点击事件")]
        public event RoutedEventHandler CCOnlyImageButtonClick
        {
            add { this.AddHandler(CCOnlyImageButtonClickEvent, value); }
            remove { this.RemoveHandler(CCOnlyImageButtonClickEvent, value); }
        }
    }
}
