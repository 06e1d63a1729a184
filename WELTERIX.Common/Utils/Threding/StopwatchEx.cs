using System.Diagnostics;

namespace WELTERIX.Common.Utils.Threding
{
    /// <summary>
    /// A stopwatch whose Start always times from zero.
    /// </summary>
    public class StopwatchEx
    {
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public long ElapsedMilliseconds
        {
            get { return _stopwatch.ElapsedMilliseconds; }
        }

        public void Start()
        {
            _stopwatch.Restart();
        }

        public void Stop()
        {
            _stopwatch.Stop();
        }
    }
}
