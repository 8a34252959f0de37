using System;

namespace Wellano
{
    /// <summary>
    /// How far a is after b. Seconds, minutes and hours count whole elapsed units; days, months
    /// and years count calendar boundaries, so 23:59 to 00:00 of the next day is one day.
    /// </summary>
    public static class DateTimeCompare
    {
        public static int CompareSecond(DateTime a, DateTime b)
        {
            return (int)(a - b).TotalSeconds;
        }

        public static int CompareMinute(DateTime a, DateTime b)
        {
            return (int)(a - b).TotalMinutes;
        }

        public static int CompareHour(DateTime a, DateTime b)
        {
            return (int)(a - b).TotalHours;
        }

        public static int CompareDay(DateTime a, DateTime b)
        {
            return (a.Date - b.Date).Days;
        }

        public static int CompareMonth(DateTime a, DateTime b)
        {
            return (a.Year - b.Year) * 12 + a.Month - b.Month;
        }

        public static int CompareYear(DateTime a, DateTime b)
        {
            return a.Year - b.Year;
        }
    }
}
