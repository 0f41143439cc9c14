using System;

namespace Rennorel.Licensing
{
    /// <summary>
    /// Identifier is "trial", "damaged" or "licensed". FirstRun is DateTime.MinValue until the
    /// licence is signed.
    /// </summary>
    public class License
    {
        public string Identifier { get; internal set; }

        public string Owner { get; internal set; }

        public DateTime FirstRun { get; internal set; }

        public DateTime LastRun { get; internal set; }

        /// <summary>
        /// Days left until App.EXPIRE_DATE; negative once the trial has expired.
        /// </summary>
        public int GetCurrentDaysLeft()
        {
            return GetDaysLeft(App.EXPIRE_DATE, DateTime.Now);
        }

        public static int GetDaysLeft(DateTime expireDate, DateTime now)
        {
            return (expireDate.Date - now.Date).Days;
        }
    }
}
