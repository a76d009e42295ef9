/*
 * Registers the MvvmCross file plugin loader for this Android app.
 */
using MvvmCross.Platform.Plugins;

namespace InstallApp.Droid.Bootstrap
{
    public class FilePluginBootstrap
        : MvxPluginBootstrapAction<MvvmCross.Plugins.File.PluginLoader>
    {
    }
}
