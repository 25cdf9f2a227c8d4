/*
 * Draws the screenshot magnifier: a square of the source bitmap centred on (X, Y), scaled up by
 * Zoom with nearest-neighbour sampling, with a cross through the middle. All three properties are
 * registered with AffectsRender, so changing the bitmap or either coordinate redraws it.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace View.AddressBook.Chat.Capture
{
    /// <summary>
    /// The screenshot magnifier: shows the pixels of BitmapSource around the pixel (X, Y), enlarged,
    /// with a cross on the centre pixel.
    /// </summary>
    public class PixelObserver : FrameworkElement
    {
        /// <summary>
        /// At the default 120 by 120 size, each source pixel fills a 4 by 4 block, so 30 by 30
        /// source pixels show.
        /// </summary>
        const double Zoom = 4;

        public static readonly DependencyProperty BitmapSourceProperty = DependencyProperty.Register("BitmapSource", typeof(BitmapSource), typeof(PixelObserver), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty XProperty = DependencyProperty.Register("X", typeof(double), typeof(PixelObserver), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(double), typeof(PixelObserver), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender));

        public BitmapSource BitmapSource
        {
            get { return (BitmapSource)GetValue(BitmapSourceProperty); }
            set { SetValue(BitmapSourceProperty, value); }
        }

        public double X
        {
            get { return (double)GetValue(XProperty); }
            set { SetValue(XProperty, value); }
        }

        public double Y
        {
            get { return (double)GetValue(YProperty); }
            set { SetValue(YProperty, value); }
        }

        public PixelObserver()
        {
            // This is only the starting size. OnRender uses ActualWidth and ActualHeight, so a
            // layout that sizes the control differently changes how many pixels show.
            Width = 120;
            Height = 120;
        }

        protected override void OnRender(DrawingContext dc)
        {
            BitmapSource bmp = BitmapSource;
            // Leaves the control blank when there is no bitmap and prevents the division by
            // PixelWidth below.
            if (bmp == null || bmp.PixelWidth == 0)
            {
                return;
            }
            // X and Y are physical pixels; the brush viewbox is in the bitmap's own units.
            double unit = bmp.Width / bmp.PixelWidth;
            // Example: a bitmap 1920 pixels wide at 144 dpi has Width 1280, so unit is 2/3. At 96
            // dpi unit is 1, and with X 100, Y 50 and a 120 by 120 size, w and h are 30 and the
            // viewbox starts at 85,35 with size 30 by 30.
            double w = ActualWidth / Zoom, h = ActualHeight / Zoom;
            ImageBrush brush = new ImageBrush(bmp)
            {
                ViewboxUnits = BrushMappingMode.Absolute,
                Viewbox = new Rect((X - w / 2) * unit, (Y - h / 2) * unit, w * unit, h * unit)
            };
            // Keeps the enlarged pixels as sharp squares instead of blurring them.
            RenderOptions.SetBitmapScalingMode(brush, BitmapScalingMode.NearestNeighbor);
            dc.DrawRectangle(brush, null, new Rect(0, 0, ActualWidth, ActualHeight));
            Pen pen = new Pen(Brushes.DeepSkyBlue, 1);
            // The two lines cross at the control's centre, which shows (X, Y).
            dc.DrawLine(pen, new Point(ActualWidth / 2, 0), new Point(ActualWidth / 2, ActualHeight));
            dc.DrawLine(pen, new Point(0, ActualHeight / 2), new Point(ActualWidth, ActualHeight / 2));
        }
    }
}
