/*
 * Supplies MvvmCross value converters that bind view-model values to display text and opacity.
 * Some fill a localized format string with the bound value, some add a percent sign or a seconds
 * label, two turn integers into text and back, and the rest invert a boolean or map an enabled
 * state to an opacity. Each class derives from CoreValueConverter and overrides only the typed
 * Convert or ConvertBack it needs.
 */
using System;
using System.Globalization;
using InstallApp.CoreNew.Strings;
using MvvmCross.Platform.Converters;

namespace InstallApp.CoreNew.ValueConverters
{
    /// <summary>
    /// Adds no members; it gives the converters in this namespace one common base over
    /// MvxValueConverter.
    /// </summary>
    public abstract class CoreValueConverter<TFrom, TTo> : MvxValueConverter<TFrom, TTo>
    {
    }

    public class BluetoothToFailedToDiscoverTextConverter : CoreValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format(JobAddress.FailedToScan, value);
        }
    }

    public class BluetoothToScanningTextConverter : CoreValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format(JobAddress.ScanningForUnit, value);
        }
    }

    public class Int64ToStringConverter : CoreValueConverter<long, string>
    {
        protected override string Convert(long value, Type targetType, object parameter, CultureInfo culture)
        {
            return $"{value}";
        }

        protected override long ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text that is not a whole number, including empty text or digits beyond the long
            // range, becomes 0 instead of failing the binding. A parsed negative comes back as its
            // magnitude, so "-42" yields 42.
            if (!long.TryParse(value, out var result))
            {
                return 0;
            }

            return Math.Abs(result);
        }
    }

    public class Int32ToStringConverter : CoreValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            return $"{value}";
        }

        protected override int ConvertBack(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same rules as the long version, within the int range: "abc" or "3000000000" gives 0
            // and "-15" gives 15. A parsed int.MinValue makes Math.Abs throw OverflowException.
            if (!int.TryParse(value, out var result))
            {
                return 0;
            }

            return Math.Abs(result);
        }
    }

    public class DoubleToPercentageStringConverter : CoreValueConverter<double, string>
    {
        protected override string Convert(double value, Type targetType, object parameter, CultureInfo culture)
        {
            // The F specifier gives two decimals in the current thread culture, not the culture
            // argument, so 12.5 becomes "12.50 %".
            return $"{value:F} %";
        }
    }

    public class IntToPercentageStringConverter : CoreValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            return $"{value} %";
        }
    }

    public class IntToSecondsStringConverter : CoreValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            // The binding parameter must be a boxed bool; a null or any other type makes this cast
            // throw.
            var canEdit = (bool)parameter;
            // The bound value is in tenths of a second, and five seconds are added when editing is
            // allowed. So 12 shows as "1.2", or as "6.2" when the parameter is true, using the
            // binding culture's decimal separator.
            var valueToDisplay = value / 10.0;
            if (canEdit)
            {
                valueToDisplay += 5;
            }

            return string.Format(culture, "{0:0.0} ", valueToDisplay) + LockSettings.CustomHoldTime_sec;
        }
    }

    public class IntToSecondsStringPlus500Converter : CoreValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            var canEdit = (bool)parameter;
            // Tenths of a second plus half a second, so 12 shows as "1.7" whether the parameter is
            // true or false.
            var valueToDisplay = value / 10.0;
            valueToDisplay += 0.5;

            return string.Format(culture, "{0:0.0} ", valueToDisplay) + LockSettings.CustomHoldTime_sec;
        }
    }

    public class InvertedBooleanConverter : CoreValueConverter<bool, bool>
    {
        protected override bool Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value;
        }
    }

    public class IsEnabledInvertedToOpacityConverter : CoreValueConverter<bool, float>
    {
        protected override float Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // True dims the view to 0.3 and false keeps full opacity 1.
            return value ? 0.3f : 1;
        }
    }

    public class IsEnabledToOpacityConverter : CoreValueConverter<bool, float>
    {
        protected override float Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // True keeps full opacity 1 and false dims the view to 0.3.
            return !value ? 0.3f : 1;
        }
    }

    public class RelationTypeToStringConverter : CoreValueConverter<string, string>
    {
        protected override string Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Format(AddLinkedAddress.AddingForType, value);
        }
    }
}
