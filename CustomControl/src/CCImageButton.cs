/*
 * An image button that can also act as a tab. ShowFocus switches ContentImage and
 * CCImageButtonContentBackground between the normal and focus values, and the mouse handlers call
 * it on enter and leave. A press shows the down brush until release. IsCheckedThis drives
 * ShowFocus through its change callback and keeps the focus look after the pointer leaves. As in
 * the other CC buttons, a press and release over the control raise the bubbling CCImageButtonClick
 * event, and leaving in between cancels it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CustomControl
{
    /// <summary>
    /// 自定义图片按钮；IsCheckedThis 为真时保持焦点样式（选项卡）
    /// </summary>
    public class CCImageButton : Control
    {
        static CCImageButton()
        {
            // Picks the default style keyed by this type from the theme dictionary.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CCImageButton), new FrameworkPropertyMetadata(typeof(CCImageButton)));
        }

        #region 字段
        public static readonly DependencyProperty ContentImageProperty = DependencyProperty.Register("ContentImage", typeof(ImageSource), typeof(CCImageButton));
        public static readonly DependencyProperty NormalImageProperty = DependencyProperty.Register("NormalImage", typeof(ImageSource), typeof(CCImageButton));
        public static readonly DependencyProperty FocusImageProperty = DependencyProperty.Register("FocusImage", typeof(ImageSource), typeof(CCImageButton));
        public static readonly DependencyProperty CCImageButtonContentBackgroundProperty = DependencyProperty.Register("CCImageButtonContentBackground", typeof(Brush), typeof(CCImageButton));
        public static readonly DependencyProperty CCImageButtonNormalBackgroundProperty = DependencyProperty.Register("CCImageButtonNormalBackground", typeof(Brush), typeof(CCImageButton));
        public static readonly DependencyProperty CCImageButtonDownBackgroundProperty = DependencyProperty.Register("CCImageButtonDownBackground", typeof(Brush), typeof(CCImageButton));
        public static readonly DependencyProperty CCImageButtonFocusBackgroundProperty = DependencyProperty.Register("CCImageButtonFocusBackground", typeof(Brush), typeof(CCImageButton));
        /// <summary>
        /// Defaults to false. The callback runs only when the value changes, so a button that
        /// starts unchecked gets no ShowFocus call from here.
        /// </summary>
        public static readonly DependencyProperty IsCheckedThisProperty = DependencyProperty.Register("IsCheckedThis", typeof(bool), typeof(CCImageButton), new PropertyMetadata(false, IsCheckedThisPropertyChanged));
        // 在本按钮上按下且未离开
        private bool isPressed;
        #endregion // 字段

        #region 属性
        /// <summary>
        /// Written only by ShowFocus; until the mouse enters or IsCheckedThis changes, it keeps
        /// whatever value the style or the caller set.
        /// </summary>
        [System.ComponentModel.Description("当前图片")]
        public ImageSource ContentImage
        {
            get { return (ImageSource)GetValue(ContentImageProperty); }
            set { SetValue(ContentImageProperty, value); }
        }

        [System.ComponentModel.Description("默认图片")]
        public ImageSource NormalImage
        {
            get { return (ImageSource)GetValue(NormalImageProperty); }
            set { SetValue(NormalImageProperty, value); }
        }

        [System.ComponentModel.Description("焦点图片")]
        public ImageSource FocusImage
        {
            get { return (ImageSource)GetValue(FocusImageProperty); }
            set { SetValue(FocusImageProperty, value); }
        }

        [System.ComponentModel.Description("当前背景")]
        public Brush CCImageButtonContentBackground
        {
            get { return (Brush)GetValue(CCImageButtonContentBackgroundProperty); }
            set { SetValue(CCImageButtonContentBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("默认背景")]
        public Brush CCImageButtonNormalBackground
        {
            get { return (Brush)GetValue(CCImageButtonNormalBackgroundProperty); }
            set { SetValue(CCImageButtonNormalBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("按下背景")]
        public Brush CCImageButtonDownBackground
        {
            get { return (Brush)GetValue(CCImageButtonDownBackgroundProperty); }
            set { SetValue(CCImageButtonDownBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("焦点背景")]
        public Brush CCImageButtonFocusBackground
        {
            get { return (Brush)GetValue(CCImageButtonFocusBackgroundProperty); }
            set { SetValue(CCImageButtonFocusBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("是否选中")]
        public bool IsCheckedThis
        {
            get { return (bool)GetValue(IsCheckedThisProperty); }
            set { SetValue(IsCheckedThisProperty, value); }
        }
        #endregion // 属性

        #region 方法
        /// <summary>
        /// Setting IsCheckedThis to true shows the focus look at once. Setting it to false returns
        /// to the normal look, even while the pointer is over the button.
        /// </summary>
        private static void IsCheckedThisPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            CCImageButton ib = sender as CCImageButton;
            ib.ShowFocus((bool)args.NewValue);
        }

        /// <summary>
        /// 切换焦点与默认的图片和背景
        /// </summary>
        private void ShowFocus(bool focus)
        {
            // FocusImage falls back to NormalImage when unset, so a button with only a normal
            // image keeps that image on hover. The background has no such fallback and becomes
            // null if the focus brush is unset.
            this.ContentImage = focus ? (this.FocusImage ?? this.NormalImage) : this.NormalImage;
            this.CCImageButtonContentBackground = focus ? this.CCImageButtonFocusBackground : this.CCImageButtonNormalBackground;
        }

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            ShowFocus(true);
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            this.isPressed = false;
            // 选中的按钮保持焦点样式
            ShowFocus(this.IsCheckedThis);
        }

        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Only the background changes on a press; ContentImage stays as the enter handler left
            // it.
            this.CCImageButtonContentBackground = this.CCImageButtonDownBackground;
            this.isPressed = true;
            e.Handled = true;
        }

        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // After a release the pointer is still over the button, so the focus brush is shown;
            // the image was already set to focus on enter.
            this.CCImageButtonContentBackground = this.CCImageButtonFocusBackground;
            // A press begun elsewhere, or one cut off by leaving, leaves isPressed false and
            // raises no click.
            if (this.isPressed)
                this.OnCCImageButtonClick();
            this.isPressed = false;
            e.Handled = true;
        }
        #endregion // 方法

        #region 自定义事件
        /// <summary>
        /// 点击事件
        /// </summary>
        public static readonly RoutedEvent CCImageButtonClickEvent = EventManager.RegisterRoutedEvent("CCImageButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CCImageButton));

        [System.ComponentModel.Description("点击事件")]
        public event RoutedEventHandler CCImageButtonClick
        {
            add { this.AddHandler(CCImageButtonClickEvent, value); }
            remove { this.RemoveHandler(CCImageButtonClickEvent, value); }
        }

        /// <summary>
        /// Protected virtual, so a subclass can override what a click raises.
        /// </summary>
        protected virtual void OnCCImageButtonClick()
        {
            this.RaiseEvent(new RoutedEventArgs(CCImageButton.CCImageButtonClickEvent));
        }
        #endregion // 自定义事件
    }
}
