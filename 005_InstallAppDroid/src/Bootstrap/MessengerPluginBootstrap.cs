/*
 * Registers the MvvmCross messenger plugin loader for this Android app.
 */
using MvvmCross.Platform.Plugins;

namespace InstallApp.Droid.Bootstrap
{
    public class MessengerPluginBootstrap
        : MvxPluginBootstrapAction<MvvmCross.Plugins.Messenger.PluginLoader>
    {
    }
}
