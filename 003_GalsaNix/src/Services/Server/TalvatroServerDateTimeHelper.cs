/*
 * Estimates server time from the device clock. Each server time written through
 * ServerTimeUtcMillisecondsUnix resets the device-minus-server offset. It also saves the device
 * time of that moment in phone settings, which LastServerCommunicationTimeUtc reads back once and
 * caches.
 */
using System;
using GalsaNix.Services.Storage;

namespace GalsaNix.Services.Server
{
    internal class TalvatroServerDateTimeHelper : ITalvatroServerDateTimeHelper
    {
        private readonly string LastCommunicationDateTimeTicksKey = "LastCommunicationDateTimeTicksKey";
        private readonly DateTime UnixEpochStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private readonly IPhoneStorageService PhoneStorageService;
        private long lastCommunicationDateTimeTicks = -1;

        public TimeSpan DifferenceWithServerTime { get; private set; } = TimeSpan.Zero;

        public TalvatroServerDateTimeHelper(IPhoneStorageService phoneStorageService)
        {
            PhoneStorageService = phoneStorageService;
        }

        public DateTime ServerTimeUtc
        {
            get
            {
                return DateTime.UtcNow.Subtract(DifferenceWithServerTime);
            }
        }

        public long ServerTimeUtcMillisecondsUnix
        {
            get
            {
                return (long)(ServerTimeUtc - UnixEpochStart).TotalMilliseconds;
            }
            set
            {
                DifferenceWithServerTime = TimeSpan.Zero;
                long actualServerDatetimeTotalMilliseconds = (long)(DateTime.UtcNow - UnixEpochStart).TotalMilliseconds;
                // The offset is device minus server. Device 1,000,500 ms and server 1,000,000 ms
                // give 500 ms, so ServerTimeUtc is then the device time minus 500 ms.
                long offset = actualServerDatetimeTotalMilliseconds - value;
                // One millisecond is 10,000 ticks.
                DifferenceWithServerTime = new TimeSpan(offset * 10000);
                // Stores the device clock's ticks, not the server's.
                PhoneStorageService.SaveSetting<long>(LastCommunicationDateTimeTicksKey, DateTime.UtcNow.Ticks);
            }
        }

        public DateTime LastServerCommunicationTimeUtc
        {
            get
            {
                // avoid to read from disk everytime
                if (lastCommunicationDateTimeTicks == -1) { lastCommunicationDateTimeTicks = PhoneStorageService.ReadSetting<long>(LastCommunicationDateTimeTicksKey); }
                return new DateTime(lastCommunicationDateTimeTicks);
            }
        }

        public DateTime ToLocalUtc(long serverTime)
        {
            // Adds the offset to a server Unix time in milliseconds. With a 500 ms offset, server
            // 1,000,000 ms maps to device 1,000,500 ms after the epoch.
            return UnixEpochStart + new TimeSpan(10000 * serverTime) + DifferenceWithServerTime;
        }
    }
}
