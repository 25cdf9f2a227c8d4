/*
 * Manages one lazily created window of type T and an optional grid that hosts user controls.
 * ShowMainWindow builds the window on its first call, then restores and activates it on every
 * call. CloseMainWindow drops the reference, so the next show builds a fresh window. The grid
 * methods do nothing until SetMdiGrid is called; the grid is visible while it holds children and
 * collapsed once emptied.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace View {
    public class NavigateBase<T> where T : Window, new() {

        protected T mainWindow;
        Grid mdiGrid;

        public void SetMdiGrid(Grid g) {
            mdiGrid = g;
        }

        public virtual void ShowMainWindow(Window owner = null) {

            if (mainWindow == null) {
                mainWindow = new T();
                if (owner != null) {
                    mainWindow.Owner = owner;
                }
                else {
                    // Without an owner the window is centered on the screen; with one, its own
                    // startup location applies.
                    mainWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
                mainWindow.Show();
            }

            // Restores a window that HideMainWindow collapsed rather than closed.
            if (mainWindow.IsVisible == false) {
                mainWindow.Visibility = Visibility.Visible;
            }

            if (mainWindow.WindowState == WindowState.Minimized) {
                mainWindow.WindowState = WindowState.Normal;
            }

            mainWindow.Activate();
        }

        public virtual void HideMainWindow() {
            if (mainWindow != null) {
                mainWindow.Visibility = Visibility.Collapsed;
            }
        }

        public virtual void CloseMainWindow() {
            if (mainWindow != null) {
                mainWindow.Close();
                mainWindow = null;
            }
        }

        public virtual void ShowMdi(UserControl uc) {
            if (mdiGrid != null) {
                mdiGrid.Children.Add(uc);
                mdiGrid.Visibility = Visibility.Visible;
            }
        }

        public virtual void CloseMdi(UserControl uc) {
            if (mdiGrid != null) {
                mdiGrid.Children.Remove(uc);
                // The grid collapses only when its last child leaves, so other open controls stay
                // visible.
                if (mdiGrid.Children.Count == 0) {
                    mdiGrid.Visibility = Visibility.Collapsed;
                }
            }
        }

        public virtual void ClearMdi() {
            if (mdiGrid != null) {
                mdiGrid.Children.Clear();
                mdiGrid.Visibility = Visibility.Collapsed;
            }
        }

        public virtual Window GetMainWindow() {
            return mainWindow;
        }

        public virtual void ClearnMainWindow() {
            // Forgets the window without closing it, so the next ShowMainWindow creates a second
            // one while the old one stays open.
            mainWindow = null;
        }

        public void MinimizeWindow() {
            if (mainWindow != null) {
                mainWindow.WindowState = WindowState.Minimized;
            }
        }
    }
}
