using System;

namespace TorveLia.IRWIN.Services
{
    public class TimeService
    {
        /// <summary>
        /// Converts a date time object to the total milliseconds of time
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public double ConvertDateTimeToEpoch(DateTime time)
        {
            // The epoch is built with an unspecified kind and read as UTC. Example: 1970-01-02
            // 00:00 UTC gives 86400000.
            return (time.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// Converts epoch time in milliseconds to a date time object
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public DateTime ConvertEpochTimeToDateTime(double seconds)
        {
            DateTime epoch = new DateTime(1970, 1, 1);
            // The result has an unspecified kind and holds UTC time; despite the parameter name,
            // the value is in milliseconds.
            return epoch.AddMilliseconds(seconds);
        }

    }
}
