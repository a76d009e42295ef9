// Stand-in for Microsoft.AppCenter (with Analytics and Crashes): an app-center service can't be had here, so
// Start records which services the app asked for and sends nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<Type> services = new List<Type>();

        public static IReadOnlyList<Type> StartedServices => services;

        public static void Start(string appSecret, params Type[] services)
        {
            foreach (var s in services)
                if (!AppCenter.services.Contains(s))
                    AppCenter.services.Add(s);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public class Crashes
    {
    }
}
