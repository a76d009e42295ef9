using System;
using System.Globalization;
using Android.App;
using Android.Graphics.Drawables;
using InstallApp.CoreNew.Services;
using MvvmCross.Platform.Converters;

namespace InstallApp.Droid.Converters
{
    /// <summary>
    /// The status colour of a job address (or of a group of them) as the drawable named
    /// jobaddress_&lt;status&gt;; no status gives no drawable.
    /// </summary>
    public class JobAddressToStatusConverter : MvxValueConverter<InstallJobAddressStatus?, Drawable>
    {
        protected override Drawable Convert(InstallJobAddressStatus? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!value.HasValue)
            {
                return null;
            }

            var field = typeof(Resource.Drawable).GetField("jobaddress_" + value.Value.ToString().ToLowerInvariant());
            return field == null ? null : Application.Context.GetDrawable((int)field.GetValue(null));
        }
    }
}
