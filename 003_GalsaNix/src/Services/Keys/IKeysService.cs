using System;
using System.Collections.Generic;

namespace GalsaNix.Services.Keys
{
    /// <summary>
    /// BLE advertising mode (enabling low energy or dual mode - both BLE and BT2 services)
    /// </summary>
    public enum BtMode
    {
        /// <summary>
        /// Advertise with low energy bluetooth
        /// </summary>
        LE = 0,
        /// <summary>
        /// Advertise with classic bletooth
        /// </summary>
        CLASSIC = 1,
        /// <summary>
        /// Advertise with both modes
        /// </summary>
        DUAL = 2,
        /// <summary>
        /// Advertise with classic bluetooth, deadbolt unit
        /// </summary>
        DeadboltClassic = 3
    }

    /// <summary>
    /// Represents the key service
    /// </summary>
    public interface IKeysService
    {
        /// <summary>
        /// Gets or sets a value indicating whether keys should received, this is the global flag which locks the receiving of keys
        /// </summary>
        /// <value>
        ///   <c>true</c> if keys can be received otherwise, <c>false</c>.
        /// </value>
        bool ShouldReceiveKeys { get; set; }

        /// <summary>
        /// Gets the keys.
        /// </summary>
        /// <value>
        /// The keys.
        /// </value>
        IEnumerable<UnitKey> Keys { get; }

        /// <summary>
        /// Gets currently valid keys.
        /// </summary>
        /// <value>
        /// The keys.
        /// </value>
        IEnumerable<UnitKey> CurrentlyValidKeys { get; }

        /// <summary>
        /// Occurs when keys updated.
        /// </summary>
        event EventHandler<bool> KeysUpdated;

        /// <summary>
        /// Retrieves the keys.
        /// </summary>
        void RetrieveKeys();
    }

    /// <summary>
    /// Protocol types
    /// </summary>
    public enum ProtocolType
    {
        /// <summary>
        /// AKEP
        /// </summary>
        Akep = 0,
        /// <summary>
        /// DECEP
        /// </summary>
        Decep = 1
    }
}
