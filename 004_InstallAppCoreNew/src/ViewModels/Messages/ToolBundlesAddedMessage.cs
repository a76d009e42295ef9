/*
 * Messenger message carrying only its sender, so subscribers react to the fact that it was
 * published and nothing more.
 */
using InstallApp.CoreNew.Services.Messenger;
using MvvmCross.Plugins.Messenger;

namespace InstallApp.CoreNew.ViewModels.Messages
{
    public class ToolBundlesAddedMessage : MvxMessage, IMessage
    {
        public ToolBundlesAddedMessage (object sender):base(sender)
        {            
        }
    }
}
