/*
 * Defines relation types between addresses and the contract for managing them. AddressRelationType
 * has three members. UIAddressRelationType has five, and the manager's methods use it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace InstallApp.CoreNew.Services.LinkedAddressesManagement
{
    public enum AddressRelationType
    {
        UTILITY,
        DOUBLE_DOOR,
        LINK,
    }

    /// <summary>
    /// Loads a relation tree for a job address and reads relations out of it, suggests or searches
    /// addresses to link, checks and creates relations, and deletes them. Every server method takes
    /// a cancellation token.
    /// </summary>
    public interface ILinkedAddressesManager
    {
        Task<AddressRelation[]> LoadRelationTreeAsync(int jobAddressId, int addressID, CancellationToken cancellationToken);
        Task<Address[]> GetAdvicesToLinkAsync(int jobAddressId, int addressID, UIAddressRelationType type, CancellationToken cancellationToken);
        Task<Autocomplete[]> GetAutocompletesAsync(string query, CancellationToken cancellationToken);
        Task<Address[]> GetAddressesByAutocompleteAsync(string autocompleteId, CancellationToken cancellationToken);
        LinkedAddressRelations ExtractRelationsForAddress(Address address, AddressRelation[] tree);
        /// <summary>
        /// Takes an array of new address ids and returns an array of bools.
        /// </summary>
        Task<bool[]> CheckRelationAsync(int jobAddressId, int addressID, int[] newAddressesIDs, UIAddressRelationType type, CancellationToken cancellationToken);
        Task<AddressRelation[]> CreateRelationsAsync(int jobAddressId, int addressID, int[] newAddressesIDs, UIAddressRelationType type, CancellationToken cancellationToken);
        Task<AddressRelation[]> CreateRelationAsync(int jobAddressId, int addressID, int newAddresseID, UIAddressRelationType type, CancellationToken cancellationToken);
        /// <summary>
        /// Takes the relations to delete, grouped by UI type, along with an already loaded tree.
        /// </summary>
        Task DeleteRelationsAsync(int jobAddressId, int addressID, Dictionary<UIAddressRelationType, int[]> relations, AddressRelation[] tree, CancellationToken cancellationToken);

        /// <summary>
        /// Carries an int with each change notification.
        /// </summary>
        event EventHandler<int> RelationsChanged;
    }

    /// <summary>
    /// StringEnumConverter writes these members as their names in JSON, so renaming one changes
    /// what is sent.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum UIAddressRelationType
    {
        /// <summary>
        /// Each member carries a resource key in Strings.AddLinkedAddress; GetDisplayName returns
        /// that attribute's Description instead of the member name.
        /// </summary>
        [EnumDescription("RelationType1", typeof(Strings.AddLinkedAddress))] Child,
        [EnumDescription("RelationType2", typeof(Strings.AddLinkedAddress))] Parent,
        [EnumDescription("RelationType3", typeof(Strings.AddLinkedAddress))] Utility,
        [EnumDescription("RelationType4", typeof(Strings.AddLinkedAddress))] ParentForUtility,
        [EnumDescription("RelationType5", typeof(Strings.AddLinkedAddress))] DoubleDoor,
    }
}
