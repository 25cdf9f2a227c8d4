/*
 * A WPF toggle control for showing or hiding a password. Each mouse press flips IsPlaintext, and
 * the property's change callback swaps ContentImage between PlaintextImage and CiphertextImage,
 * then raises the bubbling IsPlaintextChanged event. Focus changes go through OnCCFocusChanged,
 * which sets the X and Y scale values to 1.2 on focus and back to 1 on loss, then raises
 * CCFocusChanged. Nothing in this class reads X, Y or ContentImage; they are state for the
 * control's style to bind to. ContentImage is recomputed only when IsPlaintext changes, so images
 * assigned later do not show until the next toggle.
 */
namespace CustomControl
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// 明文密码按钮 
    /// </summary>
    public class CCShowPasswordButton : Control
    {
        static CCShowPasswordButton()
        {
            // Makes WPF look up the default style keyed by this type instead of the base Control
            // style, so the control gets its template from the theme resources.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CCShowPasswordButton), new FrameworkPropertyMetadata(typeof(CCShowPasswordButton)));
        }

        /// <summary>
        /// 当前是否明文
        /// </summary>
        public static readonly DependencyProperty IsPlaintextProperty = DependencyProperty.Register("IsPlaintext", typeof(bool), typeof(CCShowPasswordButton), new PropertyMetadata(false, IsPlaintextPropertyChanged));
        
        /// <summary>
        /// 当前是否明文属性发生变化
        /// </summary>
        public static void IsPlaintextPropertyChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // WPF calls this only when the value actually changes, so setting IsPlaintext to its
            // current value neither updates ContentImage nor raises the event.
            CCShowPasswordButton pb = sender as CCShowPasswordButton;
            // The property is typed bool and cannot hold null, so this as-cast to bool? has a
            // value here; the HasValue check only guards the cast.
            bool? newV = args.NewValue as bool?;

            if (newV.HasValue)
            {
                //赋值显示
                if (newV.Value)
                {
                    pb.ContentImage = pb.PlaintextImage;
                }
                else
                {
                    pb.ContentImage = pb.CiphertextImage;
                }
            }

            // The event is raised after ContentImage is updated, so handlers already see the new
            // image. For example, toggling from false to true raises OldValue false and NewValue
            // true.
            RoutedPropertyChangedEventArgs<bool?> e1 = new RoutedPropertyChangedEventArgs<bool?>(args.OldValue as bool?, newV, IsPlaintextChangedEvent);
            pb.RaiseEvent(e1);
        }

        /// <summary>
        /// 当前是否明文
        /// </summary>
        [Description("当前是否明文")]
        public bool IsPlaintext
        {
            get { return (bool)GetValue(IsPlaintextProperty); }
            set { SetValue(IsPlaintextProperty, value); }
        }

        /// <summary>
        /// 是否明文发生变化后
        /// </summary>
        [Description("是否明文发生变化后")]
        public event RoutedPropertyChangedEventHandler<bool?> IsPlaintextChanged
        {
            add { this.AddHandler(IsPlaintextChangedEvent, value); }
            remove { this.RemoveHandler(IsPlaintextChangedEvent, value); }
        }

        /// <summary>
        /// 是否明文发生变化后
        /// </summary>
        public static readonly RoutedEvent IsPlaintextChangedEvent = EventManager.RegisterRoutedEvent("IsPlaintextChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool?>), typeof(CCShowPasswordButton));


        /// <summary>
        /// 当前图片
        /// </summary>
        public static readonly DependencyProperty ContentImageProperty = DependencyProperty.Register("ContentImage", typeof(ImageSource), typeof(CCShowPasswordButton));

        /// <summary>
        /// 明文图片
        /// </summary>
        public static readonly DependencyProperty PlaintextImageProperty = DependencyProperty.Register("PlaintextImage", typeof(ImageSource), typeof(CCShowPasswordButton));

        /// <summary>
        /// 密文图片
        /// </summary>
        public static readonly DependencyProperty CiphertextImageProperty = DependencyProperty.Register("CiphertextImage", typeof(ImageSource), typeof(CCShowPasswordButton));

        /// <summary>
        /// 当前图片
        /// </summary>
        [Description("当前图片")]
        public ImageSource ContentImage
        {
            get { return (ImageSource)GetValue(ContentImageProperty); }
            set { SetValue(ContentImageProperty, value); }
        }

        /// <summary>
        /// 明文图片
        /// </summary>
        [Description("明文图片")]
        public ImageSource PlaintextImage
        {
            get { return (ImageSource)GetValue(PlaintextImageProperty); }
            set { SetValue(PlaintextImageProperty, value); }
        }

        /// <summary>
        /// 密文图片
        /// </summary>
        [Description("密文图片")]
        public ImageSource CiphertextImage
        {
            get { return (ImageSource)GetValue(CiphertextImageProperty); }
            set { SetValue(CiphertextImageProperty, value); }
        }

        /// <summary>
        /// X缩放倍数
        /// </summary>
        public static readonly DependencyProperty XProperty = DependencyProperty.Register("X", typeof(double), typeof(CCShowPasswordButton), new PropertyMetadata(1.0, null));

        /// <summary>
        /// Y缩放倍数
        /// </summary>
        public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(double), typeof(CCShowPasswordButton), new PropertyMetadata(1.0, null));

        /// <summary>
        /// X缩放倍数
        /// </summary>
        [Description("X缩放倍数")]
        public double X
        {
            get { return (double)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }

        /// <summary>
        /// Y缩放倍数
        /// </summary>
        [Description("Y缩放倍数")]
        public double Y
        {
            get { return (double)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }

        /// <summary>
        ///  焦点进入
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // Gaining focus is always reported as a change from false to true; the current scale
            // is not consulted.
            OnCCFocusChanged(false, true);
        }

        /// <summary>
        /// 失去焦点
        /// </summary>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Losing focus is reported as true to false, which resets the scale even on a disabled
            // button.
            OnCCFocusChanged(true, false);
        }

        /// <summary>
        /// 焦点发生变化后
        /// </summary>
        [Description("焦点发生变化后")]
        public event RoutedPropertyChangedEventHandler<bool?> CCFocusChanged
        {
            add { AddHandler(CCFocusChangedEvent, value); }
            remove { RemoveHandler(CCFocusChangedEvent, value); }
        }

        /// <summary>
        /// 焦点值发生变化后
        /// </summary>
        public static readonly RoutedEvent CCFocusChangedEvent = EventManager.RegisterRoutedEvent("CCFocusChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool?>), typeof(CCShowPasswordButton));


        /// <summary>
        /// 焦点发生变化后
        /// </summary>
        protected virtual void OnCCFocusChanged(bool? oldValue, bool? newValue)
        {
            // A disabled button is not enlarged and raises no CCFocusChanged event on gaining
            // focus; losing focus always restores the scale.
            if (!IsEnabled && newValue.HasValue && newValue.Value)
            {
                return;
            }

            //焦点处理
            if (newValue.HasValue && newValue.Value)
            {
                // Enlarges by 20% in both directions while focused; a null newValue falls into the
                // reset branch.
                X = 1.2;
                Y = 1.2;
            }
            else
            {
                X = 1;
                Y = 1;
            }

            // oldValue and newValue are passed through unchanged, so handlers receive the fixed
            // pairs chosen by OnGotFocus and OnLostFocus.
            RoutedPropertyChangedEventArgs<bool?> e = new RoutedPropertyChangedEventArgs<bool?>(oldValue, newValue, CCFocusChangedEvent);
            RaiseEvent(e);
        }
       
        /// <summary>
        /// 按钮按下
        /// </summary>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            // Each press toggles IsPlaintext.
            if (IsPlaintext)
            {
                // MouseDown fires for any mouse button, so left, right and middle presses all
                // toggle. Assigning IsPlaintext runs IsPlaintextPropertyChanged synchronously,
                // which already sets ContentImage and raises IsPlaintextChanged before the next
                // line runs.
                IsPlaintext = false;
                ContentImage = CiphertextImage;
            }
            else
            {
                IsPlaintext = true;
                ContentImage = PlaintextImage;
            }
        }
    }
}
