/*
 * Manages links between addresses of an install job through the Talvatro server. Relation trees,
 * link candidates and address autocompletes are fetched with ITalvatroServer GET calls. Checks,
 * creations and deletions send AddressRelation arrays built from UI relation types.
 * ExtractRelationsForAddress works offline on a loaded tree and sorts the relations touching one
 * address into a LinkedAddressRelations. After a successful create or delete, RelationsChanged is
 * raised with the job address id so listeners can reload the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using GalsaNix.Services.Models;
using GalsaNix.Services.Server;

namespace InstallApp.CoreNew.Services.LinkedAddressesManagement
{
    class LinkedAddressesManager : ILinkedAddressesManager
    {
        #region Initializing

        readonly ITalvatroServer TalvatroServer;

        public LinkedAddressesManager(ITalvatroServer talvatroServer)
        {
            TalvatroServer = talvatroServer;
        }

        #endregion

        #region ILinkedAddressesManager implementation

        public Task<AddressRelation[]> LoadRelationTreeAsync(int jobAddressId, int addressID, CancellationToken cancellationToken)
        {
            return TalvatroServer.GetAsync<AddressRelation[]>($"/locksmith/installjobaddress/{jobAddressId}/relations/tree/{addressID}", cancellationToken);
        }

        public Task<Address[]> GetAdvicesToLinkAsync(int jobAddressId, int addressID,UIAddressRelationType type, CancellationToken cancellationToken)
	    {
	        // Parent and Utility candidates are requested with source=PARENT and all other types
	        // with CHILD, the same split CreateAddressRelation uses to orient new relations.
	        var source = (type == UIAddressRelationType.Parent || type == UIAddressRelationType.Utility) ? "PARENT" : "CHILD";
            return TalvatroServer.GetAsync<Address[]>($"/locksmith/installjobaddress/{jobAddressId}/relations/candidates/{addressID}?source={source}&type={type.ToAddressRelationType()}",cancellationToken);
	    }

        public Task<Autocomplete[]> GetAutocompletesAsync(string query, CancellationToken cancellationToken)
        {
            // The query is encoded into the URL, like the autocomplete id below.
            return TalvatroServer.GetAsync<Autocomplete[]>($"/autocomplete/search/locksmith?q={WebUtility.UrlEncode(query)}", cancellationToken);
        }

        public Task<Address[]> GetAddressesByAutocompleteAsync(string autocompleteId, CancellationToken cancellationToken)
        {
            return TalvatroServer.GetAsync<Address[]>($"/autocomplete/addresses?autocompleteId={WebUtility.UrlEncode(autocompleteId)}", cancellationToken);
        }

        public LinkedAddressRelations ExtractRelationsForAddress(Address address, AddressRelation[] tree)
        {
            var result = new LinkedAddressRelations { CurrentAddress = address };
            // With a null or empty tree every array stays null, so all Has flags are false.
            if (tree == null || !tree.Any())
            {
                return result;
            }

            // Only relations with the address on either side feed the direct lists below;
            // ComposeParents still gets the full tree because it walks past direct neighbours.
            var adjustedTreeForAddress = tree.Where(
              addressRelation =>
                addressRelation.Parent.Id == address.Id ||
                addressRelation.Child.Id == address.Id).ToArray();

            // Children holds the Parent side of the LINK relations in which the address is the
            // Child.
            result.Children = adjustedTreeForAddress.Where(
              addressRelation =>
                addressRelation.RelationType == AddressRelationType.LINK &&
                addressRelation.Child.Id == address.Id)
                .Select(
                  addressRelation =>
                    addressRelation.Parent).ToArray();



            // For UTILITY relations the address's side picks the list: as Parent, the Child side
            // goes into MyUtilies; as Child, the Parent side goes into ImUtilityFor.
            result.MyUtilies = adjustedTreeForAddress.Where(
              addressRelation =>
                addressRelation.RelationType == AddressRelationType.UTILITY &&
                addressRelation.Parent.Id == address.Id)
                .Select(
                  addressRelation =>
                    addressRelation.Child).ToArray();


            result.ImUtilityFor = adjustedTreeForAddress.Where(
              addressRelation =>
                addressRelation.RelationType == AddressRelationType.UTILITY &&
                addressRelation.Child.Id == address.Id)
                .Select(
                  addressRelation =>
                    addressRelation.Parent).ToArray();


            // DOUBLE_DOOR is treated as symmetric: the other side of each relation is taken,
            // whichever side the address is on.
            result.DoubleDoors = adjustedTreeForAddress.Where(
              addressRelation =>
                addressRelation.RelationType == AddressRelationType.DOUBLE_DOOR &&
                (addressRelation.Parent.Id == address.Id ||
                 addressRelation.Child.Id == address.Id))
                .Select(
                  addressRelation =>
                    addressRelation.Child.Id == address.Id ? addressRelation.Parent : addressRelation.Child).ToArray();

		   // address is passed by ref and ComposeParents reassigns it to each ancestor it visits,
		   // so after this call the local holds the topmost one. CurrentAddress was set earlier
		   // for that reason.
		   result.Parents = ComposeParents(tree, ref address).ToArray();

            return result;
        }

        public Task<bool[]> CheckRelationAsync(int jobAddressId, int addressID, int[] newAddressesIDs, UIAddressRelationType type, CancellationToken cancellationToken)
	    {
		    // Each new id becomes one relation oriented by CreateAddressRelation, and the server's
		    // bool array is returned as it is.
		    var addressRelations = newAddressesIDs.Select(id => CreateAddressRelation(addressID, id, type)).ToArray();

            return TalvatroServer.PostAsync<bool[], AddressRelation[]>($"/locksmith/installjobaddress/{jobAddressId}/relations/check", addressRelations, cancellationToken);
	    }

		public async Task<AddressRelation[]> CreateRelationsAsync(int jobAddressId, int addressID, int[] newAddressesIDs, UIAddressRelationType type, CancellationToken cancellationToken)
        {
            var addressRelations = newAddressesIDs.Select(id => CreateAddressRelation(addressID, id, type)).ToArray();

            var result = await TalvatroServer.PostAsync<AddressRelation[], AddressRelation[]>($"/locksmith/installjobaddress/{jobAddressId}/relations", addressRelations, cancellationToken);

            // Awaited after the POST, so RelationsChanged fires only if the server call succeeded
            // and before this method returns. Task.Run raises it on a thread-pool thread, so
            // handlers cannot assume the caller's thread.
            await Task.Run(() => OnRelationsChanged(jobAddressId));

            return result;
        }

        public Task<AddressRelation[]> CreateRelationAsync(int jobAddressId, int addressID, int newAddresseID, UIAddressRelationType type, CancellationToken cancellationToken)
        {
	        return CreateRelationsAsync(jobAddressId, addressID, new[] {newAddresseID}, type, cancellationToken);
        }

        public async Task DeleteRelationsAsync(int jobAddressId, int addressID, Dictionary<UIAddressRelationType, int[]> uiRelations, AddressRelation[] tree, CancellationToken cancellationToken)
        {
            // For each UI type this picks tree relations of the matching server type where
            // addressID is on one side and the other side's id is listed. For example, {Utility:
            // [9]} with UTILITY(Parent=5, Child=9) and addressID 5 selects that relation.
            // Relations missing from tree are never sent.
            var addressRelations =
                uiRelations.Select(
                  pair =>
                    tree.Where(
                      relation =>
                        relation.RelationType == pair.Key.ToAddressRelationType() &&
                        (relation.Parent.Id == addressID && pair.Value.Contains(
                          relation.Child.Id) ||
                         relation.Child.Id == addressID && pair.Value.Contains(relation.Parent.Id))))
                    .SelectMany(relation => relation)
                    .ToArray();

	        await TalvatroServer.DeleteAsync<AddressRelation[]>($"/locksmith/installjobaddress/{jobAddressId}/relations", addressRelations, cancellationToken);

            await Task.Run(() => OnRelationsChanged(jobAddressId));
        }

        public event EventHandler<int> RelationsChanged;

        #endregion

        #region private methods
	    /// <summary>
	    /// Walks LINK relations upward: each step takes the first relation whose Parent is the
	    /// current address, adds its Child and recurses from that Child. Only the outer call, where
	    /// parents is null, reverses the list. For example, LINK(Parent=A, Child=B) and
	    /// LINK(Parent=B, Child=C) starting from A collect [B, C], returned as [C, B].
	    /// </summary>
	    static List<Address> ComposeParents(AddressRelation[] tree, ref Address address, List<Address> parents = null)
	    {
	        var isRoot = parents == null;
	        if (parents == null) parents = new List<Address>();
	        var addressId = address.Id;

            var parent = tree.FirstOrDefault(addressRelation => addressRelation.RelationType == AddressRelationType.LINK && addressRelation.Parent.Id == addressId);
	        if (parent != null)
	        {
	            parents.Add(parent.Child);
	            address = parent.Child;
	            ComposeParents(tree, ref address, parents);
	        }

            //all parents was retrieve, now order them in correct order
	        if (isRoot) parents.Reverse();

		    return parents;
	    }

        /// <summary>
        /// Parent and Utility put fromAddressID on the Parent side, and every other type swaps the
        /// sides. For example, type Parent with 5 and 9 gives Parent 5 and Child 9, while another
        /// type with the same ids gives Parent 9 and Child 5.
        /// </summary>
        static AddressRelation CreateAddressRelation(int fromAddressID, int toAddressID, UIAddressRelationType type) =>
            type == UIAddressRelationType.Parent ||
            type == UIAddressRelationType.Utility
                ? new AddressRelation
                {
                    RelationType =
                        type.ToAddressRelationType(),

                    Parent = new Address { Id = fromAddressID },
                    Child = new Address { Id = toAddressID }
                }
                : new AddressRelation
                {
                    RelationType =
                        type.ToAddressRelationType(),
                    Child = new Address { Id = fromAddressID },
                    Parent = new Address { Id = toAddressID }

                };

        #endregion

        /// <summary>
        /// Callers pass the job address id, so that is the value subscribers receive.
        /// </summary>
        void OnRelationsChanged(int addressId)
        {
            RelationsChanged?.Invoke(this, addressId);
        }
    }
}
