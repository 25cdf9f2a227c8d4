/*
 * Puts the drag handles of MyAdorner on one element of a canvas and takes them off again.
 * ShowLayer calls ClearLayers first and then adds one adorner to the chosen element, so handles
 * left on another child of the canvas by an earlier call are removed. IsShow records which of the
 * two methods ran last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace View.AddressBook.Chat.Capture
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;

    /// <summary>
    /// 控制截图调整窗口及方法的帮助类
    /// </summary>
    public class LayerHelper
    {
        /// <summary>
        /// 清楚图层
        /// </summary>
        /// <param name="canvas"></param>
        public static void ClearLayers(Canvas canvas)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(canvas);
            if (layer != null)
            {
                foreach (UIElement item in canvas.Children)
                {
                    // Only the first adorner of each direct child of the canvas is removed, and
                    // elements deeper in the tree are not visited.
                    if(layer.GetAdorners(item) != null && layer.GetAdorners(item).Count() > 0)
                        layer.Remove(layer.GetAdorners(item).First());
                }
            }

            IsShow = false;
        }

        public static bool IsShow { get; set; }

        /// <summary>
        /// 显示图层
        /// </summary>
        /// <param name="canvas"></param>
        /// <param name="ui"></param>
        public static void ShowLayer(Canvas canvas, UIElement ui)
        {
            ClearLayers(canvas);
            //获取装饰层
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(canvas);
            layer.Width = canvas.ActualWidth;
            layer.Height = canvas.ActualHeight;
            // If ui already carries an adorner, none is added, so repeated calls do not stack
            // handles on it.
            if (layer.GetAdorners(ui) == null || layer.GetAdorners(ui).Count() == 0)
            {
                MyAdorner adorner = new MyAdorner(ui);
                layer.Add(adorner);
            }
            IsShow = true;
        }
    }
}
