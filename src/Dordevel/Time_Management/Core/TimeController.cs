/*
 * A shared instance gives the current UTC time as Unix seconds with fractions; for example, 90
 * seconds after the epoch gives 90.
 */
using System;

namespace Dordevel.Time_Management.Core
{
    public class TimeController
    {
        public static TimeController Instance { get; } = new TimeController();

        /// <summary>
        /// Seconds since 1970-01-01 UTC.
        /// </summary>
        public double GetCurrentTime()
        {
            return (DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds;
        }
    }
}
