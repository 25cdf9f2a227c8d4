using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CustomControl
{
    /// <summary>
    /// 自定义双图文按钮
    /// </summary>
    public class CCTwoImageTextButton : Control
    {
        static CCTwoImageTextButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CCTwoImageTextButton), new FrameworkPropertyMetadata(typeof(CCTwoImageTextButton)));

        }

        #region 字段﻿
        public static readonly DependencyProperty CCTITBNormalBackgroundProperty = DependencyProperty.Register("CCTITBNormalBackground", typeof(ImageSource), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBNormalWidthProperty = DependencyProperty.Register("CCTITBNormalWidth", typeof(double), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBNormalHeightProperty = DependencyProperty.Register("CCTITBNormalHeight", typeof(double), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBNormalVisibilityProperty = DependencyProperty.Register("CCTITBNormalVisibility", typeof(Visibility), typeof(CCTwoImageTextButton), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty CCTITBFocusBackgroundProperty = DependencyProperty.Register("CCTITBFocusBackground", typeof(ImageSource), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBFocusWidthProperty = DependencyProperty.Register("CCTITBFocusWidth", typeof(double), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBFocusHeightProperty = DependencyProperty.Register("CCTITBFocusHeight", typeof(double), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBFocusVisibilityProperty = DependencyProperty.Register("CCTITBFocusVisibility", typeof(Visibility), typeof(CCTwoImageTextButton), new PropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty CCTITBTextProperty = DependencyProperty.Register("CCTITBText", typeof(string), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBForegroundProperty = DependencyProperty.Register("CCTITBForeground", typeof(Brush), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBNormalForegroundProperty = DependencyProperty.Register("CCTITBNormalForeground", typeof(Brush), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBFocusForegroundProperty = DependencyProperty.Register("CCTITBFocusForeground", typeof(Brush), typeof(CCTwoImageTextButton));
        public static readonly DependencyProperty CCTITBFontSizeProperty = DependencyProperty.Register("CCTITBFontSize", typeof(double), typeof(CCTwoImageTextButton), new PropertyMetadata(14.0));
        public static readonly DependencyProperty CCTITBFontOpacityProperty = DependencyProperty.Register("CCTITBFontOpacity", typeof(double), typeof(CCTwoImageTextButton), new PropertyMetadata(1.0));
        public static readonly DependencyProperty CCTITBMarginProperty = DependencyProperty.Register("CCTITBMargin", typeof(Thickness), typeof(CCTwoImageTextButton), new PropertyMetadata(new Thickness(0)));
        // 在本按钮上按下且未离开
        private bool isPressed;
        #endregion // 字段

        #region 属性
        [System.ComponentModel.Description("默认背景")]
        public ImageSource CCTITBNormalBackground
        {
            get { return (ImageSource)GetValue(CCTITBNormalBackgroundProperty); }
            set { SetValue(CCTITBNormalBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("默认背景宽度")]
        public double CCTITBNormalWidth
        {
            get { return (double)GetValue(CCTITBNormalWidthProperty); }
            set { SetValue(CCTITBNormalWidthProperty, value); }
        }

        [System.ComponentModel.Description("默认背景高度")]
        public double CCTITBNormalHeight
        {
            get { return (double)GetValue(CCTITBNormalHeightProperty); }
            set { SetValue(CCTITBNormalHeightProperty, value); }
        }

        [System.ComponentModel.Description("默认背景是否可见")]
        public Visibility CCTITBNormalVisibility
        {
            get { return (Visibility)GetValue(CCTITBNormalVisibilityProperty); }
            set { SetValue(CCTITBNormalVisibilityProperty, value); }
        }

        [System.ComponentModel.Description("焦点背景")]
        public ImageSource CCTITBFocusBackground
        {
            get { return (ImageSource)GetValue(CCTITBFocusBackgroundProperty); }
            set { SetValue(CCTITBFocusBackgroundProperty, value); }
        }

        [System.ComponentModel.Description("焦点背景宽度")]
        public double CCTITBFocusWidth
        {
            get { return (double)GetValue(CCTITBFocusWidthProperty); }
            set { SetValue(CCTITBFocusWidthProperty, value); }
        }

        [System.ComponentModel.Description("焦点背景高度")]
        public double CCTITBFocusHeight
        {
            get { return (double)GetValue(CCTITBFocusHeightProperty); }
            set { SetValue(CCTITBFocusHeightProperty, value); }
        }

        [System.ComponentModel.Description("焦点背景是否可见")]
        public Visibility CCTITBFocusVisibility
        {
            get { return (Visibility)GetValue(CCTITBFocusVisibilityProperty); }
            set { SetValue(CCTITBFocusVisibilityProperty, value); }
        }

        [System.ComponentModel.Description("文本")]
        public string CCTITBText
        {
            get { return (string)GetValue(CCTITBTextProperty); }
            set { SetValue(CCTITBTextProperty, value); }
        }

        [System.ComponentModel.Description("当前文本颜色")]
        public Brush CCTITBForeground
        {
            get { return (Brush)GetValue(CCTITBForegroundProperty); }
            set { SetValue(CCTITBForegroundProperty, value); }
        }

        [System.ComponentModel.Description("默认文本颜色")]
        public Brush CCTITBNormalForeground
        {
            get { return (Brush)GetValue(CCTITBNormalForegroundProperty); }
            set { SetValue(CCTITBNormalForegroundProperty, value); }
        }

        [System.ComponentModel.Description("焦点文本颜色")]
        public Brush CCTITBFocusForeground
        {
            get { return (Brush)GetValue(CCTITBFocusForegroundProperty); }
            set { SetValue(CCTITBFocusForegroundProperty, value); }
        }

        [System.ComponentModel.Description("文本字号")]
        public double CCTITBFontSize
        {
            get { return (double)GetValue(CCTITBFontSizeProperty); }
            set { SetValue(CCTITBFontSizeProperty, value); }
        }

        [System.ComponentModel.Description("文本透明度")]
        public double CCTITBFontOpacity
        {
            get { return (double)GetValue(CCTITBFontOpacityProperty); }
            set { SetValue(CCTITBFontOpacityProperty, value); }
        }

        [System.ComponentModel.Description("文本边距")]
        public Thickness CCTITBMargin
        {
            get { return (Thickness)GetValue(CCTITBMarginProperty); }
            set { SetValue(CCTITBMarginProperty, value); }
        }
        #endregion // 属性

        #region 方法

        /// <summary>
        /// 获取焦点事件。
        /// </summary>
        /// <param name="e">获取焦点参数。</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            this.CCTITBForeground = this.CCTITBFocusForeground;
            this.CCTITBNormalVisibility = Visibility.Collapsed;
            this.CCTITBFocusVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 释放焦点事件。
        /// </summary>
        /// <param name="e">释放焦点参数。</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            this.CCTITBForeground = this.CCTITBNormalForeground;
            this.CCTITBNormalVisibility = Visibility.Visible;
            this.CCTITBFocusVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 鼠标进入事件。
        /// </summary>
        /// <param name="e">鼠标参数。</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            this.CCTITBForeground = this.CCTITBFocusForeground;
            this.CCTITBNormalVisibility = Visibility.Collapsed;
            this.CCTITBFocusVisibility = Visibility.Visible;
        }

        /// <summary>
        /// 鼠标离开事件。
        /// </summary>
        /// <param name="e">鼠标参数。</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            this.isPressed = false;
            this.CCTITBForeground = this.CCTITBNormalForeground;
            this.CCTITBNormalVisibility = Visibility.Visible;
            this.CCTITBFocusVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 鼠标按下事件。
        /// </summary>
        /// <param name="e">鼠标参数。</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            this.isPressed = true;
            e.Handled = true;
        }

        /// <summary>
        /// 鼠标释放事件。
        /// </summary>
        /// <param name="e">鼠标参数。</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            // Only a press that began on this button clicks.
            if (this.isPressed)
                this.OnCCTITBClick();
            this.isPressed = false;
            e.Handled = true;
        }
        #endregion // 方法

        #region 自定义事件
        /// <summary>
        /// 点击事件
        /// </summary>
        public static readonly RoutedEvent CCTITBClickEvent = EventManager.RegisterRoutedEvent("CCTITBClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CCTwoImageTextButton));

        /// <summary>
        /// 点击事件
        /// </summary>
        [System.ComponentModel.Description("点击事件")]
        public event RoutedEventHandler CCTITBClick
        {
            add { this.AddHandler(CCTITBClickEvent, value); }
            remove { this.RemoveHandler(CCTITBClickEvent, value); }
        }

        /// <summary>
        /// 重载激活点击方法
        /// </summary>
        protected virtual void OnCCTITBClick()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(CCTwoImageTextButton.CCTITBClickEvent);
            this.RaiseEvent(newEventArgs);
        }
        #endregion // 自定义事件
    }
}
