using System;
using System.Globalization;
using Android.Text;
using MvvmCross.Platform.Converters;

namespace InstallApp.Droid.Converters
{
    /// <summary>
    /// HTML text (&lt;br&gt;, &lt;b&gt; ...) as the spanned text a TextView shows formatted, bound to its
    /// TextFormatted.
    /// </summary>
    public class HtmlToSpannedConverter : MvxValueConverter<string, ISpanned>
    {
        protected override ISpanned Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            return Html.FromHtml(value ?? string.Empty);
        }
    }
}
