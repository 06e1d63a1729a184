using System;
using System.Collections.ObjectModel;
using System.Timers;

using WELTERIX.Common.Utils.Threding;

using WELTERIX.FastDup.Interfaces;

namespace WELTERIX.FastDup.VM.Progress
{
    /// <summary>
    /// VM to represent the steps in the seach and delete process
    /// </summary>
    public class ProgressVM : BaseVM
    {
        /// <summary>
        /// Steps in duplicate processing
        /// </summary>
        public enum Step
        {
            Default,
            Scaning,
            Canceling,
            Canceled,
            Complete
        } ;

        public ObservableCollection<string> Log { get; private set; }

        /// <summary>
        /// current step in progress
        /// </summary>
        private Step _currentStep;

        /// <summary>
        /// Current count of files
        /// </summary>
        private int _fileCount;

        /// <summary>
        /// Current count of duplicate files
        /// </summary>
        private int _dupFileCount;

        /// <summary>
        /// Current count of filtered files
        /// </summary>
        private int _filteredFileCount;

        /// <summary>
        /// Current file name
        /// </summary>
        private string _fileName;

        /// <summary>
        /// Current file size
        /// </summary>
        private long _fileSize;

        /// <summary>
        /// Current duplicate file size
        /// </summary>
        private long _reclaimablefileSize;

        /// <summary>
        /// Current time
        /// </summary>
        private string _timeDesc;

        /// <summary>
        /// flag to indicate progress has been started
        /// </summary>
        private bool _isStarted;

        /// <summary>
        /// flag to indicate progress has been completed
        /// </summary>
        private bool _isComplete;

        /// <summary>
        /// Stop watch for total time of processing
        /// </summary>
        private readonly StopwatchEx _stopWatch = new StopwatchEx();

        /// <summary>
        /// Timer to refresh the stats view on contant intervals during analysis and deletion lag
        /// </summary>
        readonly Timer _timer = new Timer();

        /// <summary>
        /// Current stats description
        /// </summary>
        private string _statsOperationDescription;

        public ProgressVM()
        {
            Log = new ObservableCollection<string>();

            // Refresh interval in milliseconds; bound counters are republished at most about five
            // times a second.
            _timer.Interval = 200;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so PropertyUpdate runs
            // off the UI thread while the timer is active.
            _timer.Elapsed += (p1, p2) => PropertyUpdate();
        }

        public IEFDupProgressListener CreateListener()
        {
            // Captures the dispatcher of the calling thread, so this must be called on the UI
            // thread for the listener's Invoke calls to reach the thread that owns the bindings.
            return new EFDupProgressListenerDisp(System.Windows.Threading.Dispatcher.CurrentDispatcher, this);
        }

        public int FileCount
        {
            get { return _fileCount; }

            set { _fileCount = value; }
        }

        public int DuplicateFileCount
        {
            get { return _dupFileCount; }

            set { _dupFileCount = value; }
        }

        public int FilteredFileCount
        {
            get { return _filteredFileCount; }

            set { _filteredFileCount = value; }
        }

        public string FileName
        {
            get { return _fileName; }

            set { _fileName = value; }
        }

        public long FileSize
        {
            get { return _fileSize; }

            set { _fileSize = value; }
        }

        public long ReclaimableFileSize
        {
            get { return _reclaimablefileSize; }

            set { _reclaimablefileSize = value; }
        }

        public string TimeDesc
        {
            get { return _timeDesc; }

            set { _timeDesc = value; }
        }

        public bool IsStarted
        {
            get { return _isStarted; }

            set
            {
                _isStarted = value;

                // Order matters: counters are reset and published before the timer and stopwatch
                // start, then the step text is set to searching.
                if (_isStarted)
                {
                    // Clear itself sets IsStarted and IsComplete to false through their setters;
                    // only the true branch here starts the timer, so this does not recurse. The
                    // flag is then set back to true.
                    Clear();
                    _isStarted = true;
                    PropertyUpdate();
                    _timer.Start();
                    _stopWatch.Start();
                    SetStep(Step.Scaning);
                }

                OnPropertyChanged("IsStarted");
            }
        }

        public bool IsComplete
        {
            get { return _isComplete; }

            set
            {
                _isComplete = value;

                if (_isComplete)
                {
                    // Stopping the stopwatch first freezes the elapsed time shown by the final
                    // PropertyUpdate below.
                    _stopWatch.Stop();
                    _timer.Stop();

                    // A search ended while Canceling is reported as Canceled; any other prior step
                    // is reported as Complete.
                    if (_currentStep == Step.Canceling)
                    {
                        SetStep(Step.Canceled);
                    }
                    else
                    {
                        SetStep(Step.Complete);
                    }
                }

                // Cleared on both true and false so no stale current file name remains after the
                // search ends or is reset.
                FileName = string.Empty;

                OnPropertyChanged("IsComplete");

                // Publishes final counter values, since the timer that normally refreshes them has
                // just been stopped.
                PropertyUpdate();
            }
        }

        /// <summary>
        /// Short description of the current operation for the stats panel
        /// </summary>
        public string StatsOperationDescription
        {
            get { return _statsOperationDescription; }

            set
            {
                _statsOperationDescription = value;
                OnPropertyChanged("StatsOperationDescription");
            }
        }

        /// <summary>
        /// Set the current operation step
        /// </summary>
        /// <param name="step">Step</param>
        public void SetStep(Step step)
        {
            // Only the step and its description change here; the timer and stopwatch are driven by
            // IsStarted and IsComplete.
            _currentStep = step;

            switch (_currentStep)
            {
                case Step.Scaning:
                    StatsOperationDescription = "Searching for duplicate files...";
                    break;
                case Step.Canceling:
                    StatsOperationDescription = "Canceling search...";
                    break;
                case Step.Canceled:
                    StatsOperationDescription = "Search canceled";
                    break;
                case Step.Complete:
                    StatsOperationDescription = "Search complete";
                    break;
                // Default and any unlisted step show no description.
                default:
                    StatsOperationDescription = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Clear all view model data
        /// </summary>
        public void Clear()
        {
            FileName = string.Empty;
            FileSize = 0;

            FileCount = 0;
            DuplicateFileCount = 0;
            FilteredFileCount = 0;
            FileSize = 0;
            ReclaimableFileSize = 0;

            // Setting these through their setters raises change notifications; IsComplete false
            // also refreshes all counters.
            IsStarted = false;
            IsComplete = false;
            TimeDesc = "0:00";

            // Only stops the stopwatch; the time shown is reset through TimeDesc, not by reading
            // the stopwatch.
            _stopWatch.Stop();
        }

        /// <summary>
        /// Refresh the view model for timer during delay
        /// </summary>
        private void PropertyUpdate()
        {
            // Whole seconds of elapsed time, truncated; for example 125000 ms gives 125.
            var ts = (long)(_stopWatch.ElapsedMilliseconds * .001f);

            // Minutes and zero-padded seconds; 125 seconds gives "2:05". Minutes are not wrapped
            // into hours.
            TimeDesc = String.Format("{0}:{1:00}", ts / 60, ts % 60);

            // The plain setters raise no notifications, so every counter is announced here in one
            // batch.
            OnPropertyChanged("FileCount");
            OnPropertyChanged("DuplicateFileCount");
            OnPropertyChanged("FilteredFileCount");
            OnPropertyChanged("FileName");
            OnPropertyChanged("FileSize");
            OnPropertyChanged("ReclaimableFileSize");
            OnPropertyChanged("TimeDesc");
        }
    }
}
