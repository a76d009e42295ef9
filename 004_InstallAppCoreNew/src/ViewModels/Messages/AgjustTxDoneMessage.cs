/*
 * Messenger message with no payload, so subscribers learn only that it was published and by which
 * sender.
 */
using InstallApp.CoreNew.Services.Messenger;
using MvvmCross.Plugins.Messenger;

namespace InstallApp.CoreNew.ViewModels.Messages
{
    public class AgjustTxDoneMessage : MvxMessage, IMessage
    {
        public AgjustTxDoneMessage (object sender) : base (sender)
        {
        }
    }
}
