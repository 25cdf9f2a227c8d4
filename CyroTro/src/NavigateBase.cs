/*
 * Keeps one lazily created window of a given type and a grid that stacks user controls, and
 * TDHelper specialises it as the single holder of the scene window TDWindow. The window reference
 * is the shared state. ShowMainWindow creates the window on first use and afterwards only makes it
 * visible, restores it and activates it. HideMainWindow collapses the window, while
 * CloseMainWindow closes it and drops the reference so the next show builds a new one. For the
 * scene window, FirstShowMainWindow places it 3000 units higher and out of the taskbar, and the
 * next ShowMainWindow moves it back and lists it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace CyroTro
{
    /// <summary>
    /// T needs a public parameterless constructor because the base ShowMainWindow builds the window
    /// itself.
    /// </summary>
    public class NavigateBase<T> where T : Window, new()
    {
        /// <summary>
        /// Null until the first show, and null again after CloseMainWindow or ClearnMainWindow;
        /// subclasses use it directly.
        /// </summary>
        protected T mainWindow;
        private Grid mdiGrid;

        /// <summary>
        /// Until a grid is set, ShowMdi, CloseMdi and ClearMdi do nothing.
        /// </summary>
        public void SetMdiGrid(Grid g)
        {
            mdiGrid = g;
        }

        public virtual void ShowMainWindow(Window owner)
        {
            if (mainWindow == null)
            {
                // Show is called only here, when the instance is created; later calls reuse the
                // same window.
                mainWindow = new T();
                if (owner != null)
                {
                    // An owned window stays above its owner and is minimised and closed with it;
                    // without an owner it opens centred on the screen.
                    mainWindow.Owner = owner;
                }
                else
                {
                    mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                mainWindow.Show();
            }
            
            // A window collapsed by HideMainWindow still exists, so it is made visible again
            // rather than recreated.
            if (!mainWindow.IsVisible)
            {
                mainWindow.Visibility = Visibility.Visible;
            }

            if (mainWindow.WindowState == WindowState.Minimized)
            {
                mainWindow.WindowState = WindowState.Normal;
            }

            mainWindow.Activate();
        }

        public virtual void HideMainWindow()
        {
            if (mainWindow != null)
            {
                mainWindow.Visibility = Visibility.Collapsed;
            }
        }

        public virtual void CloseMainWindow()
        {
            if (mainWindow != null)
            {
                mainWindow.Close();
                mainWindow = null;
            }
        }

        public virtual void ShowMdi(UserControl uc)
        {
            if (mdiGrid != null)
            {
                mdiGrid.Children.Add(uc);
                // The grid is shown as soon as it holds at least one control.
                mdiGrid.Visibility = Visibility.Visible;
            }
        }

        public virtual void CloseMdi(UserControl uc)
        {
            if (mdiGrid != null)
            {
                mdiGrid.Children.Remove(uc);
                // The grid is hidden only when the last control leaves, so removing one of two
                // controls leaves it shown.
                if (mdiGrid.Children.Count == 0)
                {
                    mdiGrid.Visibility = Visibility.Collapsed;
                }
            }
        }

        public virtual void ClearMdi()
        {
            if (mdiGrid != null)
            {
                mdiGrid.Children.Clear();
                mdiGrid.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Drops the reference without closing the window, so a later ShowMainWindow creates a new
        /// window while the old one stays as it is.
        /// </summary>
        public virtual void ClearnMainWindow()
        {
            mainWindow = null;
        }
    }

    /// <summary>
    /// App sets the four last-window values at startup before it calls FirstShowMainWindow.
    /// </summary>
    public class TDHelper : NavigateBase<TDWindow>
    {
        private static TDHelper instance = null;
        /// <summary>
        /// Both flags are set together by FirstShowMainWindow and cleared together by the next
        /// ShowMainWindow; only the first one is exposed.
        /// </summary>
        private static bool isHYFirstShow = false;
        private static bool isSHFirstShow = false;
        private static object _lock = new object();
        public static TDHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new TDHelper();
                        }
                    }
                }
                return instance;
            }
        }
        private double lastWindowWidth;
        public double LastWindowWidth
        {
            get { return lastWindowWidth; }
            set { lastWindowWidth = value; }
        }
        private double lastWindowHeight;
        public double LastWindowHeight
        {
            get { return lastWindowHeight; }
            set { lastWindowHeight = value; }
        }
        private double lastWindowTop;
        public double LastWindowTop
        {
            get { return lastWindowTop; }
            set { lastWindowTop = value; }
        }
        private double lastWindowLeft;
        public double LastWindowLeft
        {
            get { return lastWindowLeft; }
            set { lastWindowLeft= value; }
        }
        public static bool IsHYFirstShow
        {
            get { return isHYFirstShow; }
        }
        /// <summary>
        /// This method and SetTopmst, SetMainUIResizeMode and Flash use mainWindow directly, so
        /// they throw while it is null, which is before FirstShowMainWindow or after
        /// CloseMainWindow.
        /// </summary>
        public void ActiveMainUI()
        {
            if(mainWindow.WindowState == WindowState.Minimized)
            {
                mainWindow.WindowState = WindowState.Normal;
            }
            mainWindow.Activate();
        }

        public void SetTopmst(bool b)
        {
            mainWindow.Topmost = b;
        }

        public void SetMainUIResizeMode(ResizeMode rm)
        {
            mainWindow.ResizeMode = rm;
        }

        public override void ShowMainWindow(Window owner=null)
        {
            if (mainWindow == null)
            {
                mainWindow = new TDWindow();
            }

            // Undoes FirstShowMainWindow's placement once: a window at Top 200 went to -2800 and
            // comes back to 200, unless something moved it in between.
            if (isHYFirstShow||isSHFirstShow)
            {
                mainWindow.Top += 3000;
                mainWindow.ShowInTaskbar = true;
                isHYFirstShow = false;
                isSHFirstShow = false;
            }

            // Show is called on every call, whether the window is new, hidden or already shown;
            // the branches below then restore a minimised window and activate it.
            mainWindow.Show();
            if (mainWindow.IsVisible)
            {
                if (mainWindow.WindowState == WindowState.Minimized)
                {
                    mainWindow.WindowState = WindowState.Normal;
                }

                mainWindow.Activate();
            }
            else
            {
                // This branch runs when Show did not leave the window visible; Visibility is then
                // set directly before the window is restored and activated.
                mainWindow.Visibility = Visibility.Visible;
                if (mainWindow.WindowState == WindowState.Minimized)
                {
                    mainWindow.WindowState = WindowState.Normal;
                }

                mainWindow.Activate();
            }
           
        }

        public void FirstShowMainWindow()
        {
                // Always makes a new TDWindow and replaces any earlier reference.
                mainWindow = new TDWindow();
                mainWindow.ShowInTaskbar = false;
                isHYFirstShow = true;
                isSHFirstShow = true;
                // Subtracting 3000 puts the window far above the screen, so it is created and
                // shown without being seen; the next ShowMainWindow adds the 3000 back.
                mainWindow.Top -= 3000;
                mainWindow.Show();
                if (mainWindow.IsVisible)
                {
                    mainWindow.Activate();
                }
                else
                {
                    mainWindow.Visibility = Visibility.Visible;
                    mainWindow.Activate();
                }
            
          
        }


        /// <summary>
        /// Called for engine protocol 305, after that number has been sent over the pipe.
        /// </summary>
        public void Flash()
        {
            mainWindow.Flash();
        }
    }
}
