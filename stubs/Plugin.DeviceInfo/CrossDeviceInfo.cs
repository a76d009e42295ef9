// Stand-in for Plugin.DeviceInfo (Xam.Plugin.DeviceInfo): the model and OS version come from the OS this runs on.
using System;
using System.Runtime.InteropServices;

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; } = new DeviceInfoImplementation();
    }

    public class DeviceInfoImplementation
    {
        public string Model => Environment.MachineName;

        public string Version => RuntimeInformation.OSDescription;
    }
}
