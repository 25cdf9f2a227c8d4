/*
 * Draws eight small round handles over an element, one on each corner and one at each side, and
 * resizes that element as a handle is dragged. The constructor builds each handle with one of
 * three factory methods, which also attach its drag handler. It keeps the handles in a visual
 * collection that the two overrides at the end expose to WPF. ArrangeOverride places the handles
 * from the element's rendered size. Each handler writes Width, Height and the Canvas Left and Top
 * of the element, so the element is sized and moved as a child of a Canvas.
 */
using System;

namespace View.AddressBook.Chat.Capture
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using System.Windows.Input;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;

    /// <summary>
    /// 截图区域调整器
    /// </summary>
    internal class MyAdorner : Adorner
    {
        #region 常量声明

        /// <summary>
        /// Thumb的尺寸
        /// </summary>
        private const double THUMB_SIZE = 8;

        /// <summary>
        /// 缩小的最小尺寸
        /// </summary>
        private const double MINIMAL_SIZE = 20;

        /// <summary>
        /// 控件向左移动的偏移
        /// </summary>
        private const double MOVE_OFFSET = 20;

        #endregion 常量声明

        #region 变量声明

        //四个角
        Thumb tl, tr, bl, br;
        //四条边
        Thumb thumb_left, thumb_right, thumb_top, thumb_bottom;

        //可以移动框
        Thumb mov; 
        /// <summary>
        /// Holds the handles as visual children of the adorner, and GetVisualChild and
        /// VisualChildrenCount read from it; thumbs not added here would not be rendered or get
        /// input.
        /// </summary>
        VisualCollection visCollec;

        #endregion 变量声明

        #region 构造函数

        /// <summary>
        /// The order of the Add calls sets each handle's child index in visCollec: the four corners
        /// take 0 to 3 and the four sides take 4 to 7.
        /// </summary>
        public MyAdorner(UIElement adorned) : base(adorned)
        {
            //容纳需要显示元素的集合
            visCollec = new VisualCollection(this);

            //四个角虚线框的点
            visCollec.Add(tl = GetResizeThumb(Cursors.SizeNWSE, HorizontalAlignment.Left, VerticalAlignment.Top));
            // Each corner's cursor follows its diagonal: top-right and bottom-left share the NE-SW
            // arrow, and the other two use the NW-SE one.
            visCollec.Add(tr = GetResizeThumb(Cursors.SizeNESW, HorizontalAlignment.Right, VerticalAlignment.Top));
            visCollec.Add(bl = GetResizeThumb(Cursors.SizeNESW, HorizontalAlignment.Left, VerticalAlignment.Bottom));
            visCollec.Add(br = GetResizeThumb(Cursors.SizeNWSE, HorizontalAlignment.Right, VerticalAlignment.Bottom));
            //四个边的点
            visCollec.Add(thumb_left = GetResizeThumb_Hor(Cursors.SizeWE, HorizontalAlignment.Left));
            // Side handles have their other alignment fixed to Center inside their factory, so
            // only the alignment passed here decides which edge they move.
            visCollec.Add(thumb_right = GetResizeThumb_Hor(Cursors.SizeWE, HorizontalAlignment.Right));
            visCollec.Add(thumb_top = GetResizeThumb_Ver(Cursors.SizeNS, VerticalAlignment.Top));
            visCollec.Add(thumb_bottom = GetResizeThumb_Ver(Cursors.SizeNS, VerticalAlignment.Bottom));
        }

        #endregion 构造函数

        #region 函数声明

        /// <summary>
        /// here we arrange our Thumbs around the UIElement 
        /// </summary>
        /// <param name="finalSize">The final size of the element</param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // This is half of THUMB_SIZE, and subtracting it from a corner point centers the
            // 8-pixel handle on that corner, so tl spans -4 to 4 on both axes.
            double d = 4;
            Size size = new Size(THUMB_SIZE, THUMB_SIZE);
            //角
            tl.Arrange(new Rect(new Point(-d, -d), size));
            // Points are in the adorned element's own coordinates, so only its RenderSize matters
            // here and not its place on the Canvas; for a width of 200, tr sits at x 196.
            tr.Arrange(new Rect(new Point(AdornedElement.RenderSize.Width - d, -d), size));
            bl.Arrange(new Rect(new Point(-d, AdornedElement.RenderSize.Height - d), size));
            br.Arrange(new Rect(new Point(AdornedElement.RenderSize.Width - d, AdornedElement.RenderSize.Height - d), size));

            //边
            thumb_left.Arrange(new Rect(new Point(-d, (AdornedElement.RenderSize.Height - d) / 2), size));
            // Side handles take (size - 4) / 2 on the free axis; for a height of 100, the right
            // handle's top is at 48.
            thumb_right.Arrange(new Rect(new Point(AdornedElement.RenderSize.Width - d, (AdornedElement.RenderSize.Height - d) / 2), size));
            thumb_top.Arrange(new Rect(new Point((AdornedElement.RenderSize.Width - d) / 2, -d), size));
            thumb_bottom.Arrange(new Rect(new Point((AdornedElement.RenderSize.Width - d) / 2, AdornedElement.RenderSize.Height - d), size));

            return finalSize;
        }

        /// <summary>
        /// 使用对应的尺寸填充宽高属性
        /// </summary>
        /// <param name="ff"></param>
        private void Resize(FrameworkElement ff)
        {
            // Width and Height are NaN while the element sizes itself. Copying the rendered size
            // in first gives the drag handlers real numbers to add to, since NaN minus a change
            // stays NaN.
            if (Double.IsNaN(ff.Width))
                ff.Width = ff.RenderSize.Width;
            if (Double.IsNaN(ff.Height))
                ff.Height = ff.RenderSize.Height;
        }

        /// <summary>
        /// 创建一个拖动按钮
        /// </summary>
        /// <returns></returns>
        private Thumb GetMoveThumb()
        {
            // Builds a blue SizeAll handle whose drag shifts the element's Canvas Left and Top by
            // the drag change and leaves its size as it is.
            Thumb myThumb = new Thumb
            {
                Width = THUMB_SIZE,
                Height = THUMB_SIZE,
                Cursor = Cursors.SizeAll,
            };
            myThumb.Template = new ControlTemplate(typeof(Thumb)) { VisualTree = GetFactory(new SolidColorBrush(Colors.Blue)) };
            myThumb.DragDelta += (s, e) =>
            {
                if (AdornedElement is FrameworkElement == false)
                    return;

                FrameworkElement ff = AdornedElement as FrameworkElement;
                Canvas.SetLeft(ff, Canvas.GetLeft(ff) + e.HorizontalChange);
                Canvas.SetTop(ff, Canvas.GetTop(ff) + e.VerticalChange);
            };
            return myThumb;
        }

        /// <summary>
        /// 创建一个调整大小的按钮
        /// </summary>
        /// <param name="cur"></param>
        /// <param name="hor"></param>
        /// <param name="ver"></param>
        /// <returns></returns>
        private Thumb GetResizeThumb(Cursor cur, HorizontalAlignment hor, VerticalAlignment ver)
        {
            // Corner handle: both alignments come from the arguments, and the drag handler reads
            // them back through thumb, so one handle can resize on both axes.
            Thumb thumb = new Thumb
            {
                Background = Brushes.Green,
                Width = THUMB_SIZE,
                Height = THUMB_SIZE,
                HorizontalAlignment = hor,
                VerticalAlignment = ver,
                Cursor = cur
            };
            // The template replaces the default Thumb look with the ellipse from GetFactory, here
            // filled white.
            thumb.Template = new ControlTemplate(typeof(Thumb)) { VisualTree = GetFactory(new SolidColorBrush(Colors.White)) };
            thumb.DragDelta += (s, e) =>
            {
                // Width, Height and the Canvas offsets are set only on a FrameworkElement, so for
                // any other adorned element the drag does nothing.
                if (AdornedElement is FrameworkElement == false)
                    return;

                FrameworkElement ff = AdornedElement as FrameworkElement;
                // This must run before the switches, which read and write Width and Height.
                Resize(ff);

                switch (thumb.VerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        // A top drag moves the top edge: Height shrinks by the change and Top
                        // grows by the same amount, so the bottom edge stays put. With Height 100
                        // and a drag of 10 downward, Height becomes 90 and Top grows by 10. A
                        // change that would leave Height at 20 or less is dropped whole, not
                        // clamped.
                        if (ff.Height - e.VerticalChange > MINIMAL_SIZE)
                        {
                            ff.Height -= e.VerticalChange;
                            Canvas.SetTop(ff, Canvas.GetTop(ff) + e.VerticalChange);
                        }
                        break;
                    case VerticalAlignment.Bottom:
                        // The bottom edge moves alone, so only Height changes; a drag of 10
                        // downward on Height 100 gives 110.
                        if (ff.Height + e.VerticalChange > MINIMAL_SIZE)
                        {
                            ff.Height += e.VerticalChange;
                        }
                        break;
                }

                // This runs after the vertical switch in the same event, so a corner drag applies
                // both axes at once.
                switch (thumb.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        // This mirrors the top case on the X axis: Width shrinks and Left moves by
                        // the same change, which keeps the right edge fixed, under the same
                        // 20-pixel floor.
                        if (ff.Width - e.HorizontalChange > MINIMAL_SIZE)
                        {
                            ff.Width -= e.HorizontalChange;
                            Canvas.SetLeft(ff, Canvas.GetLeft(ff) + e.HorizontalChange);
                        }
                        break;
                    case HorizontalAlignment.Right:
                        if (ff.Width + e.HorizontalChange > MINIMAL_SIZE)
                        {
                            ff.Width += e.HorizontalChange;
                        }
                        break;
                }
                // Marks the drag as handled so the event does not bubble on to elements above the
                // handle.
                e.Handled = true; //处理过了
            };
            return thumb;
        }

        /// <summary>
        /// 调整上下高度
        /// </summary>
        /// <param name="cur"></param>
        /// <param name="ver"></param>
        /// <returns></returns>
        private Thumb GetResizeThumb_Ver(Cursor cur, VerticalAlignment ver)
        {
            // Top and bottom side handles are centered horizontally and only resize vertically,
            // with the same rules as the vertical part of a corner handle.
            Thumb thumb = new Thumb
            {
                Background = Brushes.Green,
                Width = THUMB_SIZE,
                Height = THUMB_SIZE,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = ver,
                Cursor = cur
            };
            thumb.Template = new ControlTemplate(typeof(Thumb)) { VisualTree = GetFactory(new SolidColorBrush(Colors.White)) };
            thumb.DragDelta += (s, e) =>
            {
                if (AdornedElement is FrameworkElement == false)
                    return;

                FrameworkElement ff = AdornedElement as FrameworkElement;
                Resize(ff);

                switch (thumb.VerticalAlignment)
                {
                    case VerticalAlignment.Top:
                        if (ff.Height - e.VerticalChange > MINIMAL_SIZE)
                        {
                            ff.Height -= e.VerticalChange;
                            Canvas.SetTop(ff, Canvas.GetTop(ff) + e.VerticalChange);
                        }
                        break;
                    case VerticalAlignment.Bottom:
                        if (ff.Height + e.VerticalChange > MINIMAL_SIZE)
                        {
                            ff.Height += e.VerticalChange;
                        }
                        break;
                }

                e.Handled = true; //处理过了
            };
            return thumb;
        }

        /// <summary>
        /// 调整左右宽度
        /// </summary>
        /// <param name="cur"></param>
        /// <param name="hor"></param>
        /// <returns></returns>
        private Thumb GetResizeThumb_Hor(Cursor cur,  HorizontalAlignment hor)
        {
            // Left and right side handles are centered vertically; their handler repeats the
            // horizontal rules of a corner handle and changes only Width and Left.
            Thumb thumb = new Thumb
            {
                Background = Brushes.Green,
                Width = THUMB_SIZE,
                Height = THUMB_SIZE,
                HorizontalAlignment = hor,
                VerticalAlignment = VerticalAlignment.Center,
                Cursor = cur
            };
            thumb.Template = new ControlTemplate(typeof(Thumb)) { VisualTree = GetFactory(new SolidColorBrush(Colors.White)) };
            thumb.DragDelta += (s, e) =>
            {
                if (AdornedElement is FrameworkElement == false)
                    return;

                FrameworkElement ff = AdornedElement as FrameworkElement;
                Resize(ff);

                switch (thumb.HorizontalAlignment)
                {
                    case HorizontalAlignment.Left:
                        if (ff.Width - e.HorizontalChange > MINIMAL_SIZE)
                        {
                            ff.Width -= e.HorizontalChange;
                            Canvas.SetLeft(ff, Canvas.GetLeft(ff) + e.HorizontalChange);
                        }
                        break;
                    case HorizontalAlignment.Right:
                        if (ff.Width + e.HorizontalChange > MINIMAL_SIZE)
                        {
                            ff.Width += e.HorizontalChange;
                        }
                        break;
                }
            };
            return thumb;
        }

        /// <summary>
        /// 创建一个可视化树
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        private FrameworkElementFactory GetFactory(Brush back)
        {
            // Each handle draws as an ellipse that fills the thumb's 8 by 8 box, with a 1-pixel
            // white outline around the given fill.
            FrameworkElementFactory shape = new FrameworkElementFactory(typeof(Ellipse));
            shape.SetValue(Ellipse.FillProperty, back);
            shape.SetValue(Ellipse.StrokeProperty, Brushes.White);
            shape.SetValue(Ellipse.StrokeThicknessProperty, 1.0);
            return shape;
        }               

        #endregion 函数声明

        /// <summary>
        /// 获取指定的子节点索引
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override Visual GetVisualChild(int index)
        {
            return visCollec[index];
        }

        /// <summary>
        /// 子节点个数
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                // Reports the eight handles held in visCollec; WPF walks from 0 to Count - 1
                // through GetVisualChild to render and hit-test them.
                return visCollec.Count;
            }
        }
    }
}
