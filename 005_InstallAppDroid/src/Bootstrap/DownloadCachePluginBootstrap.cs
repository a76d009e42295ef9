/*
 * Registers the MvvmCross download-cache plugin loader for this Android app.
 */
using MvvmCross.Platform.Plugins;

namespace InstallApp.Droid.Bootstrap
{
    public class DownloadCachePluginBootstrap
        : MvxPluginBootstrapAction<MvvmCross.Plugins.DownloadCache.PluginLoader>
    {
    }
}
