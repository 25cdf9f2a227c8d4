/*
 * A text button built on mouse events rather than on Button. The handlers move
 * CCButtonContentBackground between the normal, focus and down brushes. isPressed records a press
 * that started here, so that a release over the control raises the bubbling CCButtonClick event.
 * Pressing, moving out and back in, then releasing gives no click, because leaving clears
 * isPressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CustomControl
{
    /// <summary>
    /// 自定义文本按钮
    /// </summary>
    public class CCButton : ContentControl
    {
        static CCButton()
        {
            // Makes WPF look up the default style keyed by this type in the assembly's theme
            // dictionary instead of the ContentControl style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CCButton), new FrameworkPropertyMetadata(typeof(CCButton)));
        }

        #region 字段
        /// <summary>
        /// Stored only; no code in this class reads it.
        /// </summary>
        public static readonly DependencyProperty ContentTextProperty = DependencyProperty.Register("ContentText", typeof(string), typeof(CCButton));
        /// <summary>
        /// The brush on display; the mouse handlers copy one of the next three brushes into it.
        /// </summary>
        public static readonly DependencyProperty CCButtonContentBackgroundProperty = DependencyProperty.Register("CCButtonContentBackground", typeof(Brush), typeof(CCButton));
        public static readonly DependencyProperty CCButtonNormalBackgroundProperty = DependencyProperty.Register("CCButtonNormalBackground", typeof(Brush), typeof(CCButton));
        public static readonly DependencyProperty CCButtonDownBackgroundProperty = DependencyProperty.Register("CCButtonDownBackground", typeof(Brush), typeof(CCButton));
        public static readonly DependencyProperty CCButtonFocusBackgroundProperty = DependencyProperty.Register("CCButtonFocusBackground", typeof(Brush), typeof(CCButton));
        // 在本按钮上按下且未离开
        private bool isPressed;
        #endregion // 字段

        #region 属性
        [System.ComponentModel.Description("文本")]
        public string ContentText
        {
            get { return (string)GetValue(ContentTextProperty); }
            set { SetValue(ContentTextProperty, value); }
        }

        [System.ComponentModel.Description("当前背景")]
        public Brush CCButtonContentBackground
        {
            get { return (Brush)GetValue(CCButtonContentBackgroundProperty); }
            set { SetValue(CCButtonContentBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("默认背景")]
        public Brush CCButtonNormalBackground
        {
            get { return (Brush)GetValue(CCButtonNormalBackgroundProperty); }
            set { SetValue(CCButtonNormalBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("按下背景")]
        public Brush CCButtonDownBackground
        {
            get { return (Brush)GetValue(CCButtonDownBackgroundProperty); }
            set { SetValue(CCButtonDownBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("焦点背景")]
        public Brush CCButtonFocusBackground
        {
            get { return (Brush)GetValue(CCButtonFocusBackgroundProperty); }
            set { SetValue(CCButtonFocusBackgroundProperty, value); }
        }
        #endregion // 属性

        #region 方法
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            this.CCButtonContentBackground = this.CCButtonFocusBackground;
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            this.isPressed = false;
            this.CCButtonContentBackground = this.CCButtonNormalBackground;
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Handled keeps the press from bubbling on to parent elements' handlers.
            this.CCButtonContentBackground = this.CCButtonDownBackground;
            this.isPressed = true;
            e.Handled = true;
        }

        /// <summary>
        /// Shows the focus brush rather than the normal one, because the pointer is still over the
        /// button after the release.
        /// </summary>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            this.CCButtonContentBackground = this.CCButtonFocusBackground;
            // A release that follows a press begun elsewhere finds isPressed false and raises
            // nothing.
            if (this.isPressed)
                this.OnCCButtonClick();
            this.isPressed = false;
            e.Handled = true;
        }
        #endregion // 方法

        #region 自定义事件
        /// <summary>
        /// 点击事件
        /// </summary>
        public static readonly RoutedEvent CCButtonClickEvent = EventManager.RegisterRoutedEvent("CCButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CCButton));

        [System.ComponentModel.Description("点击事件")]
        public event RoutedEventHandler CCButtonClick
        {
            add { this.AddHandler(CCButtonClickEvent, value); }
            remove { this.RemoveHandler(CCButtonClickEvent, value); }
        }

        /// <summary>
        /// Raises CCButtonClickEvent with this control as the source. Because it is protected
        /// virtual, a subclass can override it to change what a click does.
        /// </summary>
        protected virtual void OnCCButtonClick()
        {
            this.RaiseEvent(new RoutedEventArgs(CCButton.CCButtonClickEvent));
        }
        #endregion // 自定义事件
    }
}
