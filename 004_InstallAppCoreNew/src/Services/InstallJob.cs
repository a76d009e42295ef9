/*
 * Defines the shapes that Newtonsoft.Json reads from the locksmith job endpoints, with each
 * property mapped to a camelCase JSON key by JsonProperty. An InstallJob carries its own counters
 * and a list of InstallJobAddress tasks. Each InstallJobAddress points back to a job through Job,
 * so the two types can nest either way. InstallJobAddressChangedEventArgs wraps one address for
 * the change event that JobsService raises.
 */
using System;
using System.Collections.Generic;
using GalsaNix.Services.Models;
using Newtonsoft.Json;

namespace InstallApp.CoreNew.Services
{
    /// <summary>
    /// Work order from the server; it also travels as a JSON navigation parameter, so every
    /// property is public get/set.
    /// </summary>
    public class InstallJob
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        /// <summary>
        /// Server time in milliseconds.
        /// </summary>
        [JsonProperty(PropertyName = "updatedDate")]
        public long UpdatedDate { get; set; }
        /// <summary>
        /// The per-status counters are read as sent. Nothing here computes them from Addresses, so
        /// they need not match its length.
        /// </summary>
        [JsonProperty(PropertyName = "newAddressesCount")]
        public int NewAddressesCount { get; set; }
        [JsonProperty(PropertyName = "completedAddressesCount")]
        public int CompletedAddressesCount { get; set; }
        [JsonProperty(PropertyName = "cancelledAddressesCount")]
        public int CancelledAddressesCount { get; set; }
        [JsonProperty(PropertyName = "addressesCount")]
        public int AddressesCount { get; set; }
        /// <summary>
        /// If the JSON has no "addresses" key, this stays null rather than empty, so callers must
        /// check it before enumerating.
        /// </summary>
        [JsonProperty(PropertyName = "addresses")]
        public IEnumerable<InstallJobAddress> Addresses { get; set; }
        /// <summary>
        /// Nullable, so a missing or null job type reads as null instead of the enum's default
        /// value.
        /// </summary>
        [JsonProperty(PropertyName = "autoOrderJobType")]
        public AutoOrderJobType? AutoOrderJobType { get; set; }
    }

    /// <summary>
    /// One task of a job at one address.
    /// </summary>
    public class InstallJobAddress
    {
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }
        /// <summary>
        /// Back-reference to the owning job. Whether it is filled depends on the endpoint's JSON.
        /// </summary>
        [JsonProperty(PropertyName = "job")]
        public InstallJob Job { get; set; }
        [JsonProperty(PropertyName = "type")]
        public InstallJobAddressType Type { get; set; }
        [JsonProperty(PropertyName = "status")]
        public InstallJobAddressStatus Status { get; set; }
        [JsonProperty(PropertyName = "address")]
        public Address Address { get; set; }
        [JsonProperty(PropertyName = "linkedAddresses")]
        public Address[] LinkedAddresses { get; set; }
        [JsonProperty(PropertyName = "callInfo")]
        public CallInfo CallInfo { get; set; }
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "materials")]
        public IEnumerable<string> Materials { get; set; }
        /// <summary>
        /// Unlike UpdatedDate, both dates are nullable, so an absent value gives null rather than
        /// 0.
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public long? StartDate { get; set; }
        [JsonProperty(PropertyName = "endDate")]
        public long? EndDate { get; set; }
        /// <summary>
        /// A null here means not sent, which is kept apart from an explicit false.
        /// </summary>
        [JsonProperty(PropertyName = "rebootRequired")]
        public bool? RebootRequired { get; set; }
    }

    public class CallInfo
    {
        [JsonProperty(PropertyName = "phoneNumber")]
        public string PhoneNumber { get; set; }
        /// <summary>
        /// Non-nullable, so an absent key gives 0.
        /// </summary>
        [JsonProperty(PropertyName = "minutesBeforeVisit")]
        public int MinutesBeforeVisit { get; set; }
        [JsonProperty(PropertyName = "note")]
        public string Note { get; set; }
    }

    /// <summary>
    /// Carries the address object that the server returned after a complete, cancel or reset.
    /// </summary>
    public class InstallJobAddressChangedEventArgs : EventArgs
    {
        public InstallJobAddressChangedEventArgs(InstallJobAddress installJobAddress)
        {
            InstallJobAddress = installJobAddress;
        }

        public InstallJobAddress InstallJobAddress { get; }
    }
}
