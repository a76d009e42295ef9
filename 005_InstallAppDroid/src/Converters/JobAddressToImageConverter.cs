using System;
using System.Globalization;
using InstallApp.CoreNew.Services;
using MvvmCross.Platform.Converters;

namespace InstallApp.Droid.Converters
{
    /// <summary>
    /// The name of the status image of a job address (jobaddress_new, jobaddress_completed ...).
    /// </summary>
    public class JobAddressToImageConverter : MvxValueConverter<InstallJobAddress, string>
    {
        protected override string Convert(InstallJobAddress value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : "jobaddress_" + value.Status.ToString().ToLowerInvariant();
        }
    }
}
