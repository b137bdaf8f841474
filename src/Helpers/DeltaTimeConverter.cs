/*
 * Turns a DateTime into an approximate localized phrase relative to the current local time, for
 * one-way display through WPF bindings. The converter unboxes the bound value and hands it to the
 * static formatter. The formatter picks a phrase by comparing elapsed minutes with ascending
 * thresholds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using JalsaNix.Plugins.Localization;

namespace JalsaNix.Plugins.Helpers
{
    public class DeltaTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed DateTime; null or any other type throws here.
            DateTime time = (DateTime)value;
            return RelativeDate(time);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        public static string RelativeDate(DateTime input)
        {
            TimeSpan span = DateTime.Now.Subtract(input);
            double totalMinutes = span.TotalMinutes;
            string suffix = Translations.RelativeTimeAgo;

            // A negative span means the input lies in the future, so the thresholds use its
            // magnitude and the suffix switches to the "from now" form.
            if (totalMinutes < 0.0)
            {
                totalMinutes = Math.Abs(totalMinutes);
                suffix = Translations.RelativeTimeFromNow;
            }

            // Each key is an exclusive upper bound in minutes. The lambdas delay formatting, so
            // only the chosen phrase is built.
            var approx = new SortedList<double, Func<string>>
            {
                {0.75, () => Translations.RelativeTimeLessMinute},
                {1.5, () => Translations.RelativeTimeAboutMinute},
                {45, () => string.Format(Translations.RelativeTimeMinutes, Math.Round(totalMinutes))},
                {90, () => Translations.RelativeTimeAboutHour},
                {1440, () => string.Format(Translations.RelativeTimeAboutHours, Math.Round(Math.Abs(span.TotalHours)))},
                {2880, () => Translations.RelativeTimeDay},
                {43200, () => string.Format(Translations.RelativeTimeDays, Math.Floor(Math.Abs(span.TotalDays)))},
                {86400, () => Translations.RelativeTimeAboutMonth},
                {525600, () => string.Format(Translations.RelativeTimeAboutMonths, Math.Floor(Math.Abs(span.TotalDays/30)))},
                {1051200, () => Translations.RelativeTimeAboutYear},
                {double.MaxValue, () => string.Format(Translations.RelativeTimeAboutYears, Math.Floor(Math.Abs(span.TotalDays/365)))}
            };

            // SortedList enumerates keys in ascending order, so the first key above the value
            // wins. For example, 100 minutes passes 90 and lands on 1440, which gives
            // Math.Round(1.67) = 2 hours. The double.MaxValue key guarantees a match, and the
            // suffix is appended with no separator.
            return (approx.First(n => totalMinutes < n.Key).Value)() + suffix;
        }
    }
}
