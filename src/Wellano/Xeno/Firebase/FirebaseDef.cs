/*
 * Maps a PeriodType to the matching DateTimeCompare method, giving the number of those periods
 * between two dates with currentDate first. SendEvent.SendOncePerPeriod compares this count with
 * its period to decide whether to send again.
 */
using System;
using UniRx;
using Firebase.Analytics;


namespace Wellano.Xeno.Firebase
{
    public static class FirebaseDef
    {
        public static int CalcDormantPeriod(DateTime currentDate, DateTime postDate, PeriodType periodType)
        {
            switch (periodType)
            {
                case PeriodType.Secound:
                    return DateTimeCompare.CompareSecond(currentDate, postDate);
                case PeriodType.Minute:
                    return DateTimeCompare.CompareMinute(currentDate, postDate);
                case PeriodType.Hour:
                    return DateTimeCompare.CompareHour(currentDate, postDate);
                case PeriodType.Day:
                    return DateTimeCompare.CompareDay(currentDate, postDate);
                case PeriodType.Month:
                    return DateTimeCompare.CompareMonth(currentDate, postDate);
                case PeriodType.Year:
                    return DateTimeCompare.CompareYear(currentDate, postDate);
                // Any PeriodType without a case throws InvalidOperationException instead of
                // returning a count.
                default:
                    throw new InvalidOperationException("指定された PeriodType は存在しません.");
            }
        }
    }
}
