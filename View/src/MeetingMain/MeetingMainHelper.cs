namespace View.MeetingMain
{
    /// <summary>
    /// Holds the single floating toolbar window and its last position (NaN while none is known).
    /// </summary>
    public class MeetingMainHelper : NavigateBase<MeetingMainWindow>
    {
        private static object _lock = new object();
        private static MeetingMainHelper instance;
        public static MeetingMainHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new MeetingMainHelper();
                        }
                    }
                }
                return instance;
            }
        }

        public double LastWindowTop = double.NaN;
        public double LastWindowLeft = double.NaN;

        /// <summary>
        /// The toolbar is first shown where its constructor placed it (the saved position), not
        /// centred.
        /// </summary>
        public override void ShowMainWindow(System.Windows.Window owner = null)
        {
            if (mainWindow == null)
            {
                mainWindow = new MeetingMainWindow();
                mainWindow.Owner = owner;
                mainWindow.Show();
            }
            base.ShowMainWindow(owner);
        }
    }
}
