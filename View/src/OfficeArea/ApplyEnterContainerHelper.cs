/*
 * Keeps one lazily created helper that opens, restores and focuses the single window listing
 * pending entry requests. ShowMainWindow reuses the inherited mainWindow field, so repeated calls
 * bring the same window forward instead of opening a second one.
 */
namespace View.OfficeArea
{
   public class ApplyEnterContainerHelper: NavigateBase<ApplyEnterContainerWindow>
   {
       private static ApplyEnterContainerHelper instance;
       public static ApplyEnterContainerHelper Instance
       {
           get
           {
               if (instance == null)
               {
                   lock (_lock)
                   {
                       // This second check inside the lock stops two threads that both saw null
                       // from each building an instance.
                       if (instance == null)
                       {
                           instance = new ApplyEnterContainerHelper();
                       }
                   }
               }
               return instance;
           }
       }
       private static object _lock = new object();
       public override void ShowMainWindow(System.Windows.Window owner = null)
       {
           if (mainWindow == null)
           {
               mainWindow = new ApplyEnterContainerWindow();
               if (owner != null)
               {
                   mainWindow.Owner = owner;
               }
               mainWindow.Show();
           }

           // A window that already exists may have been hidden or minimized, so it is made visible
           // and restored before Activate.
           if (mainWindow.IsVisible == false)
           {
               mainWindow.Visibility = System.Windows.Visibility.Visible;
           }

           if (mainWindow.WindowState == System.Windows.WindowState.Minimized)
           {
               mainWindow.WindowState = System.Windows.WindowState.Normal;
           }

           mainWindow.Activate();
       }
   }
}
