/*
 * Holds what the updater knows about one update. That covers values parsed from the startup
 * argument, paths derived from them, and the download state shown by the window. Only the
 * download-state and display properties raise PropertyChanged through PropertyChangedBase, so
 * bindings refresh for those. The others have plain setters and are set at startup, and setting
 * DownLoadUrl also fills FileName.
 */
namespace AppUpdate
{
    using System;
    using System.Windows;
    using Entity;

    /// <summary>
    /// Notifying setters never compare old and new values, so every assignment raises
    /// PropertyChanged, even with an unchanged value.
    /// </summary>
    public class UPDATEINFO : PropertyChangedBase
    {
        private string appIndex;
        public string AppIndex
        {
            get
            {
                return appIndex;
            }
            set
            {
                appIndex = value;
            }
        }

        private string appDirectory;
        public string AppDirectory
        {
            get
            {
                return appDirectory;
            }
            set
            {
                appDirectory = value;
            }
        }

        /// <summary>
        /// Source folder from the startup argument, whose top-level files are copied into
        /// MyUpdateImageDirectory.
        /// </summary>
        private string updateImageDirectory;
        public string UpdateImageDirectory
        {
            get
            {
                return updateImageDirectory;
            }
            set
            {
                updateImageDirectory = value;
            }
        }

        /// <summary>
        /// StoryImages folder beside the updater's executable, ending in a backslash and recreated
        /// empty at each start.
        /// </summary>
        private string myUpdateImageDirectory;
        public string MyUpdateImageDirectory
        {
            get
            {
                return myUpdateImageDirectory;
            }
            set
            {
                myUpdateImageDirectory = value;
            }
        }

        private string appExeName;
        public string AppExeName
        {
            get
            {
                return appExeName;
            }
            set
            {
                appExeName = value;
            }
        }

        private Uri downLoadUrl;
        public Uri DownLoadUrl
        {
            get
            {
                return downLoadUrl;
            }
            set
            {
                downLoadUrl = value;

                int index = downLoadUrl.AbsolutePath.LastIndexOf('/');
                FileName = downLoadUrl.AbsolutePath.Substring(index + 1);
            }
        }

        private string fileName;
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                fileName = value;
            }
        }

        /// <summary>
        /// Expected MD5 from the fourth argument field, kept exactly as the text given.
        /// </summary>
        private string fileMd5;
        public string FileMd5
        {
            get
            {
                return fileMd5;
            }
            set
            {
                fileMd5 = value;
            }
        }

        private string tempDirectory;
        public string TempDirectory
        {
            get
            {
                return tempDirectory;
            }
            set
            {
                tempDirectory = value;
            }
        }

        /// <summary>
        /// These setters do no arithmetic, so ProgressValue is never derived from the byte counts
        /// here and must be set separately by whoever updates them.
        /// </summary>
        private long fileTotalBytes;
        public long FileTotalBytes
        {
            get
            {
                return fileTotalBytes;
            }
            set
            {
                fileTotalBytes = value;
                RaisePropertyChanged(() => FileTotalBytes);
            }
        }

        private long fileReceivedBytes;
        public long FileReceivedBytes
        {
            get
            {
                return fileReceivedBytes;
            }
            set
            {
                fileReceivedBytes = value;
                RaisePropertyChanged(() => FileReceivedBytes);
            }
        }

        private double progressValue;
        public double ProgressValue
        {
            get
            {
                return progressValue;
            }
            set
            {
                progressValue = value;
                RaisePropertyChanged(() => ProgressValue);
            }
        }

        private string statusDescription;
        public string StatusDescription
        {
            get
            {
                return statusDescription;
            }
            set
            {
                statusDescription = value;
                RaisePropertyChanged(() => StatusDescription);
            }
        }

        /// <summary>
        /// Starts Collapsed, whereas ReplaceFileNameVisibility and SpeedAndTimeVisibility have no
        /// initializer and start as Visibility.Visible, the enum's value 0.
        /// </summary>
        private Visibility failVisibility = Visibility.Collapsed;
        public Visibility FailVisibility
        {
            get
            {
                return failVisibility;
            }
            set
            {
                failVisibility = value;
                RaisePropertyChanged(() => FailVisibility);
            }
        }

        private string replaceFileName;
        public string ReplaceFileName
        {
            get
            {
                return replaceFileName;
            }
            set
            {
                replaceFileName = value;
                RaisePropertyChanged(() => ReplaceFileName);
            }
        }

        private Visibility replaceFileNameVisibility;
        public Visibility ReplaceFileNameVisibility
        {
            get
            {
                return replaceFileNameVisibility;
            }
            set
            {
                replaceFileNameVisibility = value;
                RaisePropertyChanged(() => ReplaceFileNameVisibility);
            }
        }

        private string remainingTime;
        public string RemainingTime
        {
            get
            {
                return remainingTime;
            }
            set
            {
                remainingTime = value;
                RaisePropertyChanged(() => RemainingTime);
            }
        }

        private string downLoadSpeed;
        public string DownLoadSpeed
        {
            get
            {
                return downLoadSpeed;
            }
            set
            {
                downLoadSpeed = value;
                RaisePropertyChanged(() => DownLoadSpeed);
            }
        }

        private Visibility speedAndTimeVisibility;
        public Visibility SpeedAndTimeVisibility
        {
            get
            {
                return speedAndTimeVisibility;
            }
            set
            {
                speedAndTimeVisibility = value;
                RaisePropertyChanged(() => SpeedAndTimeVisibility);
            }
        }

        /// <summary>
        /// Kept as a string, unlike DownLoadUrl, so it is not parsed or checked at startup.
        /// </summary>
        private string downLoadInstallUrl;
        public string DownLoadInstallUrl
        {
            get
            {
                return downLoadInstallUrl;
            }
            set
            {
                downLoadInstallUrl = value;
            }
        }

        /// <summary>
        /// "0" selects cn.xaml and "1" selects en.xaml at startup; any other value leaves the
        /// dictionary order from App.xaml.
        /// </summary>
        private string language;
        public string Language
        {
            get
            {
                return language;
            }
            set
            {
                language = value;
            }
        }
    }
}
