/*
 * Opens images, web pages and the phone dialer by starting view or dial intents on whatever
 * context IContextProvider currently supplies. That context comes from the current activity, so
 * each call depends on an activity having been set.
 */
using System;
using System.IO;
using Android.Content;
using Android.Net;
using GalsaNix.Services;

namespace AndroidPhoneSpecifics.PhoneMisc
{
    internal class PhoneHardwareService : IPhoneHardwareService
    {
        private readonly IContextProvider _contextProvider;

        public PhoneHardwareService(IContextProvider contextProvider)
        {
            _contextProvider = contextProvider;
        }

        public void ShowImageFromFile(string path)
        {
            var intent = new Intent();
            intent.SetAction(Intent.ActionView);
            // Builds a file URI from the local path. The MIME type is always image/png, whatever
            // the file actually holds.
            intent.SetDataAndType(Android.Net.Uri.FromFile(new Java.IO.File(path)), "image/png");
            _contextProvider.Context.StartActivity(intent);
        }

        public void ShowImageFromWeb(string uri)
        {
            var intent = new Intent();
            intent.SetAction(Intent.ActionView);
            // The string is parsed as given; the PNG type is declared regardless of what the URI
            // serves.
            intent.SetDataAndType(Android.Net.Uri.Parse(uri), "image/png");
            _contextProvider.Context.StartActivity(intent);
        }

        public void OpenWebPage(string url)
        {
            _contextProvider.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
        }

        public void CallNumber(string number)
        {
            // A null or empty number returns early, so the dialer is never opened blank.
            if (string.IsNullOrEmpty(number))
            {
                return;
            }
            // ActionDial opens the dialer with the number filled in, for example "12345" becomes
            // "tel:12345"; the user still places the call.
            var intent = new Intent(Intent.ActionDial);
            intent.SetData(Android.Net.Uri.Parse("tel:" + number));
            _contextProvider.Context.StartActivity(intent);
        }
    }
}
