/*
 * Supplies the base URL and port for server requests. An environment variable, when set, overrides
 * both. Otherwise HostUrl looks up the current EnvironmentType in a fixed table and Port is 443.
 * TalvatroServer joins the two as HostUrl:Port.
 */
using System;
using System.Collections.Generic;

namespace GalsaNix.Services.Server
{
    internal class HostProvider : IHostProvider
    {
        /// <summary>
        /// One entry per EnvironmentType value; a value missing here makes HostUrl throw.
        /// </summary>
        private readonly Dictionary<EnvironmentType, string> _hosts = new Dictionary<EnvironmentType, string>
        {
            {EnvironmentType.DEV, "https://jdev.vendor.example"},
            {EnvironmentType.TEST, "https://test.vendor.example" },
            {EnvironmentType.PROD, "https://me.vendor.example" },
            {EnvironmentType.STAGING, "https://staging.vendor.example" },
            {EnvironmentType.SANDBOX, "https://admin-sandbox.vendor.example" },
            {EnvironmentType.VELTELIO, "https://partner.vendor.example" },
            {EnvironmentType.SOLBENOR, "https://customer-one.example" },
            {EnvironmentType.ALTEFEN, "https://customer-two.example" },
            {EnvironmentType.IXVAREX, "https://customer-three.example" },
            {EnvironmentType.SYNENO, "https://customer-four.example" },
            {EnvironmentType.SYNENO_TEST, "https://test.customer-four.example" }
        };

        // TALVATRO_SERVER_URL (e.g. http://127.0.0.1:5055), when set, names the server to use instead of the table.
        private readonly Uri _serverUrl = Environment.GetEnvironmentVariable("TALVATRO_SERVER_URL") is string url ? new Uri(url) : null;

        /// <summary>
        /// The second assignment replaces the first, so a new instance starts at PROD.
        /// </summary>
        public HostProvider()
        {
            EnvironmentType = EnvironmentType.DEV;
            EnvironmentType = EnvironmentType.PROD;
        }

        /// <summary>
        /// Every host is reached over HTTPS on this port; TalvatroServer appends it to the host
        /// URL.
        /// </summary>
        public int Port { get { return _serverUrl != null ? _serverUrl.Port : 443; } }

        public EnvironmentType EnvironmentType { get; set; }

        public string HostUrl
        {
            get
            {
                if (_serverUrl != null) { return _serverUrl.Scheme + "://" + _serverUrl.Host; }
                // Any failure of the lookup, such as an integer cast to an undefined enum value,
                // surfaces as NotSupportedException.
                try
                {
                    return _hosts[EnvironmentType];
                }
                catch
                {
                    throw new NotSupportedException("Unknown environment type");
                }
            }
        }
        /// <summary>
        /// Always false, so NetworkConnectivityService treats the server as reachable without
        /// probing it.
        /// </summary>
        public bool CanBeReached { get { return false; } }
    }
}
