/*
 * Registers the MvvmCross visibility plugin loader for this Android app.
 */
using MvvmCross.Platform.Plugins;

namespace InstallApp.Droid.Bootstrap
{
    public class VisibilityPluginBootstrap
        : MvxPluginBootstrapAction<MvvmCross.Plugins.Visibility.PluginLoader>
    {
    }
}
