/*
 * Five-field cron expressions (minute, hour, day of month, month, day of week, with 0 as Sunday)
 * for scheduling jobs. Many constants are aliases with identical strings, so changing one leaves
 * its synonyms unchanged. The three static methods build expressions by joining their string
 * arguments, with no validation.
 */
namespace TorveLia._1Utility
{
    public class CRON
    {
        public const string Every60Minutes = "0 * * * *";

        /// <summary>
        /// Fires at minute 0 of each hour from 9 through 17, nine runs a day; BetweenCertainHours
        /// holds the same expression.
        /// </summary>
        public const string HourRange = "0 9-17 * * *";

        public const string BetweenCertainHours = "0 9-17 * * *";

        public const string EveryDay = "0 0 * * *";

        public const string Daily = "0 0 * * *";

        public const string OnceADay = "0 0 * * *";

        public const string EveryNight = "0 0 * * *";

        public const string EverySunday = "0 0 * * 0";

        public const string EveryMonday = "0 0 * * 1";

        public const string EveryTuesday = "0 0 * * 2";

        public const string EveryWednesday = "0 0 * * 3";

        public const string EveryThursday = "0 0 * * 4";

        public const string EveryFriday = "0 0 * * 5";

        public const string EveryFridayAtMidnight = "0 0 * * 5";

        public const string EverySaturday = "0 0 * * 6";

        public const string EveryWeekday = "0 0 * * 1-5";

        public const string WeekdaysOnly = "0 0 * * 1-5";

        public const string MondayToFriday = "0 0 * * 1-5";

        public const string EveryWeekend = "0 0 * * 6,0";

        public const string WeekendsOnly = "0 0 * * 6,0";

        public const string Every7Days = "0 0 * * 0"; // every sunday at midnight

        public const string EveryWeek = "0 0 * * 0"; // every sunday at midnight

        public const string Weekly = "0 0 * * 0"; // every sunday at midnight

        public const string OnceAWeek = "0 0 * * 0"; // every sunday at midnight

        public const string EveryMonth = "0 0 1 * *";

        public const string Monthly = "0 0 1 * *";

        public const string OnceAMonth = "0 0 1 * *";

        public const string EveryMonthAt1am = "0 1 1 * *";

        public const string EveryMonthAt2am = "0 2 1 * *";

        public const string EveryMonthAt3am = "0 3 1 * *";

        public const string EveryMonthAt4am = "0 4 1 * *";

        public const string EveryOtherMonth = "0 0 1 */2 *";

        public const string EveryQuarter = "0 0 1 */3 *";

        public const string Every6Months = "0 0 1 */6 *";

        public const string EveryYear = "0 0 1 1 *";

        public static string EveryMinute(string minute = "1")
        {
            return "*/" + minute + " * * * *";
        }

        public static string EveryHour(string hour = "1")
        {
            return "0 */" + hour + " * * *";
        }

        /// <summary>
        /// Parameters come hour first, but cron puts the minute first: EveryDayAt("6", "30") gives
        /// "30 6 * * *", which runs at 06:30 daily.
        /// </summary>
        public static string EveryDayAt(string hour = "0", string minute = "0")
        {
            return minute + " " + hour + " * * *";
        }
    }
}
