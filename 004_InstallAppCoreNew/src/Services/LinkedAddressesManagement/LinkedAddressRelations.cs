/*
 * Groups the addresses related to CurrentAddress by relation kind, as filled by
 * LinkedAddressesManager.ExtractRelationsForAddress. Each Has flag is true only when its array is
 * non-null and has at least one element.
 */
using System.Linq;
using GalsaNix.Services.Models;

namespace InstallApp.CoreNew.Services.LinkedAddressesManagement
{
    public class LinkedAddressRelations
    {

        public Address[] Children { get; set; }

        public bool HasChildren =>  Children != null && Children.Any();

        public Address[] Parents { get; set; }

        public bool HasParents => Parents != null && Parents.Any();


        public Address[] MyUtilies { get; set; }

        public bool HasUtilies => MyUtilies != null && MyUtilies.Any();


        public Address[] ImUtilityFor { get; set; }

        public bool HasImUtilityFor => ImUtilityFor != null && ImUtilityFor.Any();


        public Address[] DoubleDoors { get; set; }

        public bool HasDoubleDoors => DoubleDoors != null && DoubleDoors.Any();

        public Address CurrentAddress { get; set; }
    }
}
