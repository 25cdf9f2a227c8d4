/*
 * Shows a full-window overlay where the user drags out a rectangle over the image in MainBg, then
 * copies, saves or returns that region. A `state` field drives the flow: the first press creates
 * the rectangle, label and toolbar (state 1), moving sizes the rectangle and moves the magnifier,
 * and release fixes the selection (state 2) so it can be dragged or acted on. Fill and capture
 * both cut from MainBg at DPI-scaled coordinates, so MainBg must be set before the user starts
 * selecting. Every exit path goes through Finish, which resets state, clears the canvas and closes
 * the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.IO;
using System.Windows.Interop;
using Forms = System.Windows.Forms;

namespace View.AddressBook.Chat.Capture {
	/// <summary>
	/// ScreenShotWin.xaml 的交互逻辑
	/// </summary>
	public partial class ScreenShotWin : Window {
		/// <summary>
		/// Anchor point of the selection in window units, set on the first press; the drawn
		/// rectangle always spans from here to the pointer.
		/// </summary>
		private double startX;
		private double startY;
		/// <summary>
		/// Pointer position at the previous drag event; each move shifts the rectangle by the
		/// difference from this point.
		/// </summary>
		private double oldX;
		private double oldY;
		/// <summary>
		/// Latest pointer position, read by ShowObserver to place the magnifier.
		/// </summary>
		private double currentPointX;
		private double currentPointY;
		/// <summary>
		/// 矩形
		/// </summary>
		private Rectangle rect;
		/// <summary>
		/// 提示文字
		/// </summary>
		private Label lbTip;
		/// <summary>
		/// 工具条
		/// </summary>
		private Border borderToolbar;
		/// <summary>
		/// 捕捉进度状态：0-尚未开始 ；1-正在截图；2-截图完成
		/// </summary>
		private int state;
		//截图结果通知委托
		public delegate void HandlerGetImg(BitmapSource img);
		/// <summary>
		/// Raised with the cut image on OK or double-click, and with null on cancel, Esc or save.
		/// </summary>
		public event HandlerGetImg EventGetImg;

		private BitmapSource _mainBg;
		/// <summary>
		/// The setter paints the window background and feeds the magnifier with the same bitmap.
		/// </summary>
		public BitmapSource MainBg {
			get { return _mainBg; }
			set {
				_mainBg = value;
				Background = new ImageBrush(_mainBg);
				pixelObserver.BitmapSource = _mainBg;
			}
		}
		/// <summary>
		/// Screen DPI divided by 96, used to turn WPF units into bitmap pixels; at 144 DPI it is
		/// 1.5, so a left of 100 maps to pixel 150.
		/// </summary>
		float dpiRate = 1f;
		public ScreenShotWin() {
			// Graphics over the zero handle reads the desktop DPI once, at construction.
			System.Drawing.Graphics gra = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
			dpiRate = gra.DpiX / 96f;
			gra.Dispose();

			InitializeComponent();
		}
		private void Window_MouseDown(object sender, MouseButtonEventArgs e) {
			if (state == 0) {
				Point mou = e.GetPosition(null);
				startX = mou.X;
				startY = mou.Y;
				// The rectangle is created before `state` becomes 1, so Window_MouseMove always
				// finds it in state 1.
				CreateRect(mou);
				state = 1;
			}
		}
		private void Img_ok_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			// Capture returns null when the cut throws, which leads to the error box instead of
			// closing.
			BitmapSource bit = Capture();
			if (bit != null) {
				Clipboard.SetImage(bit);
				EventGetImg?.Invoke(bit);
				Finish();
			} else {
				CustomControl.InfoBox.Show(Application.Current.Resources["screenshotError"].ToString(), Application.Current.Resources["alert"].ToString(), MessageBoxButton.OK);
			}
		}
		private void Img_cancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			Finish();
			// Finish closes the window before the caller is told; listeners get null only after
			// the window has closed.
			EventGetImg?.Invoke(null);
		}
		private void Img_save_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			BitmapSource bit = Capture();
			if (bit != null) {
				Forms.SaveFileDialog dialog = new Forms.SaveFileDialog();
				// Whatever extension is chosen, the file is written with the PNG encoder.
				dialog.Filter = @"Image Files (*.png, *.jpg,*.bmp)|*.png;*.jpg;*.bmp | All Files | *.*";
				dialog.RestoreDirectory = true;
				Forms.DialogResult result = dialog.ShowDialog();
				if (result == Forms.DialogResult.OK) {
					//创建png文件
					BitmapEncoder encoder = new PngBitmapEncoder();
					encoder.Frames.Add(BitmapFrame.Create(bit));
					// FileMode.Create overwrites an existing file of that name.
					using (Stream steam = new FileStream(dialog.FileName, FileMode.Create)) {
						encoder.Save(steam);
					}
				}
				// Finish runs whether the dialog was confirmed or cancelled; the caller gets null,
				// and the image exists only in the file.
				Finish();
				EventGetImg?.Invoke(null);
			} else {
				CustomControl.InfoBox.Show(Application.Current.Resources["screenshotError"].ToString(), Application.Current.Resources["alert"].ToString(), MessageBoxButton.OK);
			}
		}
		/// <summary>
		/// Width and Height are set on every drawing move, so fill, label and toolbar follow the
		/// size as it changes.
		/// </summary>
		private void Rect_SizeChanged(object sender, SizeChangedEventArgs e) {
			SetRectFill();
			SetLblTip();
			ShowToolBar();
		}
		private void Rect_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
			ShowToolBar();
		}
		private void Rect_MouseMove(object sender, MouseEventArgs e) {
			rect.Cursor = System.Windows.Input.Cursors.SizeAll;
			//矩形拖拽
			if (state == 2 && e.LeftButton == MouseButtonState.Pressed) {
				double movedeltaX = e.GetPosition(null).X;
				double movedeltaY = e.GetPosition(null).Y;
				// The new position is the old one plus the pointer delta: oldX 200, pointer 210
				// and left 50 give left 60.
				double left = movedeltaX - oldX + Canvas.GetLeft(rect);
				double top = movedeltaY - oldY + Canvas.GetTop(rect);
				//边界判断
				double border = 15;
				if (left < 0) { left = 0; }
				if (left > ActualWidth - rect.Width - border) { left = ActualWidth - rect.Width - border; }
				if (top < 0) { top = 0; }
				if (top > ActualHeight - rect.Height - border) { top = ActualHeight - rect.Height - border; }

				Canvas.SetLeft(rect, left);
				Canvas.SetTop(rect, top);
				// Storing the pointer makes the next delta relative to this event, not to the
				// press.
				oldX = movedeltaX;
				oldY = movedeltaY;
				SetRectFill();
				SetLblTip();
				// The toolbar stays hidden while dragging and comes back through
				// Rect_MouseLeftButtonUp.
				HideToolBar();
			}
		}
		private void Rect_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			// Marking the press handled keeps it from bubbling to the window's mouse handlers.
			e.Handled = true;
			//双击完成截图
			if (e.ClickCount == 2) {
				BitmapSource bit = Capture();
				if (bit != null) {
					Clipboard.SetImage(bit);
					EventGetImg?.Invoke(bit);
				}
				Finish();
			}
			//记录拖拽起始位置
			else if (e.ClickCount == 1) {
				oldX = e.GetPosition(null).X;
				oldY = e.GetPosition(null).Y;
			}
		}
		private void Window_MouseMove(object sender, MouseEventArgs e) {
			Point mou = e.GetPosition(null);
			this.currentPointX = mou.X;
			this.currentPointY = mou.Y;

			//绘制矩形
			if (state == 1 && e.LeftButton == MouseButtonState.Pressed) {
				double currentX = mou.X;
				double currentY = mou.Y;
				double left;
				double top;
				// Left and top take the smaller coordinate on each axis, so any drag direction
				// gives a positive size: start (100,100) and pointer (40,130) give left 40, top
				// 100, width 60, height 30.
				if (currentX < startX) {
					left = currentX;
					if (currentY < startY) {
						top = currentY;
					} else {
						top = startY;
					}
				} else {
					left = startX;
					if (currentY < startY) {
						top = currentY;
					} else {
						top = startY;
					}
				}
				Canvas.SetLeft(rect, left);
				Canvas.SetTop(rect, top);
				double width = Math.Abs(mou.X - startX);
				double height = Math.Abs(mou.Y - startY);
				rect.Width = width;
				rect.Height = height;
				HideToolBar();
			}
			//更新鼠标相邻处的放大数据
			if (state == 0 || state == 1) {
				ShowObserver();
			}
		}
		private void Window_MouseUp(object sender, MouseButtonEventArgs e) {
			//设置事件
			if (state == 1 && rect != null) {
				LayerHelper.ShowLayer(canvas, rect);
				state = 2;
				ShowToolBar();
				HideObserver();
			}
		}
		private void Window_KeyDown(object sender, KeyEventArgs e) {
			// Esc closes the window in any state and returns null.
			if (e.Key == Key.Escape) {
				Finish();
				EventGetImg?.Invoke(null);
			}
		}

		/// <summary>
		/// 创建矩形
		/// </summary>
		/// <param name="p"></param>
		private void CreateRect(Point p) {
			rect = new Rectangle();
			double width = Math.Abs(p.X - startX);
			double height = Math.Abs(p.Y - startY);
			SolidColorBrush color = new SolidColorBrush(Color.FromRgb(0x00, 0xff, 0xff));    //清新亮蓝

			rect.Width = 1;//初始大小设置成1，是为了节省绘制时间；矩形的真正的大小在鼠标移动事件内计算
			rect.Height = 1;
			rect.Fill = Brushes.Transparent;
			rect.Stroke = color;
			rect.StrokeThickness = 1;
			canvas.Children.Add(rect);
			Canvas.SetLeft(rect, p.X);
			Canvas.SetTop(rect, p.Y);
			//绑定事件
			rect.MouseLeftButtonDown += Rect_MouseLeftButtonDown;
			rect.MouseMove += Rect_MouseMove;
			rect.SizeChanged += Rect_SizeChanged;
			rect.MouseLeftButtonUp += Rect_MouseLeftButtonUp;

			//文字提示
			lbTip = new Label();
			lbTip.Background = new SolidColorBrush(Color.FromRgb(0x4d, 0x4d, 0x4d));
			lbTip.Opacity = 0.9;
			lbTip.Foreground = Brushes.White;
			lbTip.FontSize = 11;
			lbTip.HorizontalAlignment = HorizontalAlignment.Center;
			lbTip.VerticalContentAlignment = VerticalAlignment.Center;
			canvas.Children.Add(lbTip);
			// The first label shows the press point with a 1x1 size until the first resize
			// replaces it.
			string str = string.Format("x:{0},y:{1},w:1,h:1", p.X, p.Y);
			SetLblTip(str);

			//工具条
			borderToolbar = new Border();
			borderToolbar.Width = 125;
			borderToolbar.Height = 35;
			borderToolbar.BorderThickness = new Thickness(1);
			borderToolbar.CornerRadius = new CornerRadius(2);  //图标圆角
			borderToolbar.Background = new SolidColorBrush(Color.FromRgb(0x4d, 0x4d, 0x4d));
			StackPanel sp = new StackPanel();
			sp.HorizontalAlignment = HorizontalAlignment.Center;
			sp.VerticalAlignment = VerticalAlignment.Center;
			sp.Orientation = Orientation.Horizontal;
			borderToolbar.Child = sp;

			Image save = new Image();
			save.Source = Application.Current.Resources["baocun"] as BitmapImage;
			save.MouseLeftButtonDown += Img_save_MouseLeftButtonDown;
			save.ToolTip = Application.Current.Resources["save"].ToString();
			Image cancel = new Image();
			cancel.Source = Application.Current.Resources["cha"] as BitmapImage;
			cancel.MouseLeftButtonDown += Img_cancel_MouseLeftButtonDown;
			cancel.ToolTip = Application.Current.Resources["exit"].ToString();
			Image ok = new Image();
			ok.Source = Application.Current.Resources["duigou"] as BitmapImage;
			ok.MouseLeftButtonDown += Img_ok_MouseLeftButtonDown;
			ok.ToolTip = Application.Current.Resources["done"].ToString();

			save.Width = cancel.Width = ok.Width = 28; save.Height = cancel.Height = ok.Height = 21; save.Stretch = cancel.Stretch = ok.Stretch = Stretch.Uniform; save.Cursor = cancel.Cursor = ok.Cursor = Cursors.Hand;
			save.Margin = new Thickness(13, 3, 3, 3); cancel.Margin = new Thickness(7, 3, 7, 3); ok.Margin = new Thickness(3, 3, 13, 3);
			sp.Children.Add(save);
			sp.Children.Add(cancel);
			sp.Children.Add(ok);
			// The toolbar starts collapsed and is first shown by ShowToolBar on release or resize.
			borderToolbar.Visibility = Visibility.Collapsed;
			canvas.Children.Add(borderToolbar);

		}
		/// <summary>
		/// 完成，退出
		/// </summary>
		private void Finish() {
			this.Cursor = System.Windows.Input.Cursors.Arrow;
			startX = startY = 0;
			state = 0;
			// Clearing the canvas also removes the magnifier border defined in XAML, so the window
			// cannot be reused after Finish.
			canvas.Children.Clear();
			GC.Collect();
			Close();
		}
		/// <summary>
		/// 显示放大图
		/// </summary>
		private void ShowObserver() {
			// The magnifier sits 10 units right of and below the pointer, unless that would cross
			// the canvas edge less 10. With a canvas 1920 wide, a magnifier 200 wide and the
			// pointer at 1800, 1800 > 1710 gives left 1710.
			double left = currentPointX, top = currentPointY;

			//边界处理
			if (left > canvas.ActualWidth - borderObserver.ActualWidth - 10) {
				left = canvas.ActualWidth - borderObserver.ActualWidth - 10;
			} else {
				left = currentPointX + 10;
			}
			if (top > canvas.ActualHeight - borderObserver.ActualHeight - 10) {
				top = canvas.ActualHeight - borderObserver.ActualHeight - 10;
			} else {
				top = currentPointY + 10;
			}
			//更新像素观察值
			pixelObserver.X = currentPointX*dpiRate;
			pixelObserver.Y = currentPointY*dpiRate;

			Canvas.SetLeft(borderObserver, left);
			Canvas.SetTop(borderObserver, top);
			if (borderObserver.Visibility != Visibility.Visible) {
				borderObserver.Visibility = Visibility.Visible;
			}
		}
		/// <summary>
		/// 隐藏放大图
		/// </summary>
		private void HideObserver() {
			if (borderObserver.Visibility != Visibility.Collapsed) {
				borderObserver.Visibility = Visibility.Collapsed;
			}
		}
		/// <summary>
		/// 设置标签提示
		/// </summary>
		/// <param name="str">提示内容，为空则提示尺寸</param>
		private void SetLblTip(string str = null) {
			// The label sits just above the rectangle, and its top is held at 1 when the rectangle
			// touches the top edge.
			double left = Canvas.GetLeft(rect), top = Canvas.GetTop(rect) - lbTip.ActualHeight;
			if (top <= 1) { top = 1; }
			Canvas.SetLeft(lbTip, left);
			Canvas.SetTop(lbTip, top);
			// The Esc/double-click hint is appended after either a custom text or the coordinates.
			string tip = Application.Current.Resources["EscOrDoubleClick"].ToString();
			if (str != null) {
				lbTip.Content = str + tip;
			} else {
				// The figures shown are window units truncated to whole numbers, not bitmap
				// pixels.
				string temp = string.Format("x:{0},y:{1},w:{2},h:{3}", (int)Canvas.GetLeft(rect), (int)Canvas.GetTop(rect), (int)rect.Width, (int)rect.Height);
				lbTip.Content = temp + tip;
			}
		}
		/// <summary>
		/// 显示工具条
		/// </summary>
		private void ShowToolBar() {
			// The toolbar's right edge lines up with the rectangle's, 5 units below it; if that
			// would pass the canvas bottom, it is pinned there.
			double left = Canvas.GetLeft(rect) + rect.Width - borderToolbar.Width, top = Canvas.GetTop(rect) + rect.Height + 5;
			if (top >= canvas.ActualHeight - 1 - borderToolbar.Height) {
				top = canvas.ActualHeight - 1 - borderToolbar.Height;
			}
			Canvas.SetLeft(borderToolbar, left);
			Canvas.SetTop(borderToolbar, top);
			if (borderToolbar.Visibility != Visibility.Visible) {
				borderToolbar.Visibility = Visibility.Visible;
			}
		}
		/// <summary>
		/// 隐藏工具条
		/// </summary>
		private void HideToolBar() {
			if (borderToolbar.Visibility != Visibility.Collapsed) {
				borderToolbar.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// 用选区的截图填充矩形
		/// </summary>
		private void SetRectFill() {
			if (rect == null) { return; }
			// Converting from window units to pixels truncates: with dpiRate 1.25, a left of 101
			// gives pixel 126.
			int left = (int)(Canvas.GetLeft(rect)*dpiRate), top =(int)(Canvas.GetTop(rect) * dpiRate);
			int width = (int)(rect.Width * dpiRate), height = (int)(rect.Height * dpiRate);

			// A zero-size or off-canvas selection skips the cut, and the previous fill stays.
			if (left >= 0 && top >= 0 && width > 0 && height > 0) {
				BitmapSource img = CaptureHelper.Cut(MainBg, left, top, width, height);
				if (img != null) {
					rect.Fill = new ImageBrush(img);
				}
			}
		}

		/// <summary>
		/// 捕捉
		/// </summary>
		/// <returns></returns>
		private BitmapSource Capture() {
			try {
				// The scaling matches SetRectFill, so the saved image equals what the fill shows.
				// Any exception, including a missing rectangle, yields null.
				int left = (int)(Canvas.GetLeft(rect) * dpiRate), top = (int)(Canvas.GetTop(rect) * dpiRate);
				int width = (int)(rect.Width * dpiRate), height = (int)(rect.Height * dpiRate);
				return CaptureHelper.Cut(MainBg, left, top, width, height);
			} catch (Exception) { return null; }
		}

	}
}
