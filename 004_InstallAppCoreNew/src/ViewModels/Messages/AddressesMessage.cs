/*
 * Messenger message that carries a sequence of addresses from a sender to its subscribers. The
 * sequence is stored as given, and its public setter lets receivers replace it.
 */
using System.Collections.Generic;
using GalsaNix.Services.Models;
using InstallApp.CoreNew.Services.Messenger;
using MvvmCross.Plugins.Messenger;

namespace InstallApp.CoreNew.ViewModels.Messages
{
    public class AddressesMessage : MvxMessage, IMessage
    {
        public AddressesMessage (object sender, IEnumerable<Address> addresses) : base (sender)
        {
            Addresses = addresses;
        }

        public IEnumerable<Address> Addresses { get; set; }
    }
}
