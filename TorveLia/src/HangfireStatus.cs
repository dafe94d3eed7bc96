namespace TorveLia
{
    /// <summary>
    /// Error and success counts of the background jobs, cached at log-in for the master page.
    /// </summary>
    public class HangfireStatus
    {
        private int _BackgroundErrorCount;
        private int _BackgroundSuccessCount;

        public int BackgroundErrorCount
        {
            get { return _BackgroundErrorCount; }
            set { _BackgroundErrorCount = value; }
        }

        public int BackgroundSuccessCount
        {
            set { _BackgroundSuccessCount = value; }
        }
    }
}
