// Stand-in for MvvmCross 5 on Android (MvvmCross.Droid, FullFragging, the plugins' loaders): the setup in its
// order, the splash screen that runs it and starts the app, activities and fragments owning a binding context and
// their view model, the view lookup by name and MvxViewFor, the trace, and the DownloadCache, File and Visibility
// plugins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Droid.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Platform.Core
{
    public abstract class MvxSingleton<TInterface> where TInterface : class
    {
        public static TInterface Instance { get; protected set; }
    }
}

namespace MvvmCross.Platform.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error,
    }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, Func<string> message);

        void Trace(MvxTraceLevel level, string tag, string message);

        void Trace(MvxTraceLevel level, string tag, string message, params object[] args);
    }
}

namespace MvvmCross.Platform.Plugins
{
    public interface IMvxBootstrapAction
    {
        void Run();
    }

    /// <summary>Loads a plugin through its PluginLoader's Instance.EnsureLoaded().</summary>
    public class MvxPluginBootstrapAction<TPlugin> : IMvxBootstrapAction
    {
        public virtual void Run()
        {
            // The plugin manager is bypassed in this stub: the loader is found by reflection on a
            // public static Instance field or property, and a TPlugin without EnsureLoaded is
            // passed over. MvvmCross instead hands TPlugin to IMvxPluginManager.EnsurePluginLoaded
            // once that manager is registered.
            var instance = typeof(TPlugin).GetField("Instance")?.GetValue(null) ?? typeof(TPlugin).GetProperty("Instance")?.GetValue(null);
            typeof(TPlugin).GetMethod("EnsureLoaded")?.Invoke(instance, null);
        }
    }
}

namespace MvvmCross.Plugins.DownloadCache
{
    using System.IO;
    using System.Net.Http;

    public interface IMvxFileDownloadCache
    {
        void RequestLocalFilePath(string httpSource, Action<string> success, Action<Exception> error);
    }

    /// <summary>Fetches an http(s) file into the app's cache folder; each request fetches it again.</summary>
    public class MvxFileDownloadCache : IMvxFileDownloadCache
    {
        static readonly HttpClient Http = new HttpClient();

        public async void RequestLocalFilePath(string httpSource, Action<string> success, Action<Exception> error)
        {
            try
            {
                var bytes = await Http.GetByteArrayAsync(httpSource).ConfigureAwait(false);
                var folder = Directory.CreateDirectory(Path.Combine(Context.HostDataFolder, "cache", "downloads")).FullName;
                var path = Path.Combine(folder, Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(httpSource))));
                File.WriteAllBytes(path, bytes);
                success(path);
            }
            catch (Exception e)
            {
                error(e);
            }
        }
    }

    /// <summary>Registers the download cache the image views fetch their http(s) images with.</summary>
    public class PluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            Mvx.RegisterSingleton<IMvxFileDownloadCache>(new MvxFileDownloadCache());
        }
    }
}

namespace MvvmCross.Plugins.File
{
    /// <summary>Files are read through System.IO where they are used.</summary>
    public class PluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        /// <summary>
        /// Registers nothing in this stub, unlike the MvvmCross File plugin, which registers an
        /// IMvxFileStore.
        /// </summary>
        public void EnsureLoaded()
        {
        }
    }
}

namespace MvvmCross.Plugins.Visibility
{
    using System.Globalization;
    using MvvmCross.Platform.Converters;

    /// <summary>True, non-zero, non-empty and non-null values show the view, others hide it (Gone).</summary>
    public class MvxVisibilityValueConverter : IMvxValueConverter
    {
        protected virtual bool Invert => false;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var shown = value is bool b ? b : value is int i ? i > 0 : value is string s ? !string.IsNullOrWhiteSpace(s) : value != null;
            return shown != Invert ? ViewStates.Visible : ViewStates.Gone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class MvxInvertedVisibilityValueConverter : MvxVisibilityValueConverter
    {
        protected override bool Invert => true;
    }

    public class PluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            MvxValueConverterRegistry.Register("Visibility", new MvxVisibilityValueConverter());
            MvxValueConverterRegistry.Register("InvertedVisibility", new MvxInvertedVisibilityValueConverter());
        }
    }
}

namespace MvvmCross.Core.ViewModels
{
    public class MvxPresentationHint
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MvxViewForAttribute : Attribute
    {
        public MvxViewForAttribute(Type viewModel)
        {
            ViewModel = viewModel;
        }

        public Type ViewModel { get; }
    }
}

namespace MvvmCross.Droid.Views
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
        void ChangePresentation(MvxPresentationHint hint);
    }

    /// <summary>View model type to view type: [MvxViewFor] on the view's own class, else XxxView for XxxViewModel.</summary>
    public static class MvxViewsContainer
    {
        static readonly Dictionary<Type, Type> views = new Dictionary<Type, Type>();

        public static void AddAll(Assembly viewAssembly, IEnumerable<Type> viewModelTypes)
        {
            var byName = viewModelTypes.Where(t => !t.IsAbstract).GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (var view in viewAssembly.GetTypes().Where(t => !t.IsAbstract && (typeof(Fragment).IsAssignableFrom(t) || typeof(Activity).IsAssignableFrom(t))))
            {
                var viewModel = view.GetCustomAttribute<MvxViewForAttribute>(false)?.ViewModel;
                if (viewModel == null)
                    byName.TryGetValue(view.Name + "Model", out viewModel);
                if (viewModel != null)
                    views[viewModel] = view;
            }
        }

        public static Type GetViewType(Type viewModelType) => views.TryGetValue(viewModelType, out var v) ? v : throw new KeyNotFoundException($"no view for {viewModelType.Name}");

        /// <summary>Requests waiting for the activity that will show them, by the id in the intent.</summary>
        internal static readonly Dictionary<string, MvxViewModelRequest> PendingRequests = new Dictionary<string, MvxViewModelRequest>();

        public const string RequestExtra = "MvxLaunchData";

        /// <summary>An intent for the activity showing the request's view model.</summary>
        public static Intent IntentFor(MvxViewModelRequest request)
        {
            // Only this process keeps the request, in a static dictionary, and the intent carries
            // just its id. MvvmCross serializes the whole request into the MvxLaunchData extra, so
            // the view model can be rebuilt after the process restarts.
            var id = Guid.NewGuid().ToString("N");
            PendingRequests[id] = request;
            return new Intent(Application.Context, GetViewType(request.ViewModelType)).PutExtra(RequestExtra, id);
        }
    }

    /// <summary>The first activity: shows its layout, runs the app's Setup once and starts the app once it is resumed.</summary>
    public abstract class MvxSplashScreenActivity : MvvmCross.Droid.FullFragging.Views.MvxActivity
    {
        readonly int resourceId;
        bool started;

        protected MvxSplashScreenActivity(int resourceId)
        {
            this.resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(resourceId);
            // Setup runs synchronously on the UI thread inside OnCreate in this stub. MvvmCross's
            // splash screen runs it on a background thread and starts navigation once setup
            // reports that it is complete.
            MvvmCross.Droid.Platform.MvxAndroidSetup.EnsureInitialized(GetType().Assembly);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (started)
                return;
            started = true;
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }
}

namespace MvvmCross.Droid.Platform
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    /// <summary>The MvvmCross activity created or resumed last, until it is destroyed.</summary>
    public sealed class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public static MvxAndroidCurrentTopActivity Instance { get; } = new MvxAndroidCurrentTopActivity();

        public Activity Activity { get; internal set; }
    }

    /// <summary>Sets the app up in MvvmCross's order; the app's Setup(Context) is found by reflection.</summary>
    public abstract class MvxAndroidSetup
    {
        static MvxAndroidSetup instance;

        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        public Context ApplicationContext { get; }

        public static MvxAndroidSetup Instance => instance;

        public static void EnsureInitialized(Assembly appAssembly)
        {
            if (instance != null)
                return;
            var type = appAssembly.GetTypes().First(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract);
            instance = (MvxAndroidSetup)Activator.CreateInstance(type, Application.Context);
            instance.Initialize();
        }

        public virtual void Initialize()
        {
            var trace = CreateDebugTrace();
            Mvx.IoCProvider = CreateIocProvider();
            Mvx.RegisterSingleton(trace);
            Mvx.RegisterSingleton<IMvxAndroidCurrentTopActivity>(MvxAndroidCurrentTopActivity.Instance);
            MvxMainThreadDispatcher.Instance = new MvxLooperDispatcher();
            new MvvmCross.Binding.Droid.ResourceHelpers.MvxAndroidBindingResource();
            foreach (var t in GetType().Assembly.GetTypes().Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t) && !t.IsAbstract))
                ((IMvxBootstrapAction)Activator.CreateInstance(t)).Run();
            var app = CreateApp();
            Mvx.RegisterSingleton(app);
            app.Initialize();
            MvvmCross.Droid.Views.MvxViewsContainer.AddAll(GetType().Assembly, app.GetType().Assembly.GetTypes().Where(t => typeof(IMvxViewModel).IsAssignableFrom(t)));
            var presenter = CreateViewPresenter();
            Mvx.RegisterSingleton<IMvxViewPresenter>(presenter);
            Mvx.RegisterSingleton(presenter);
            MvxValueConverterRegistry.RegisterAll(app.GetType().Assembly);
            MvxValueConverterRegistry.RegisterAll(GetType().Assembly);
            FillTargetFactories(MvxTargetBindingFactoryRegistry.Instance);
        }

        protected abstract IMvxApplication CreateApp();

        /// <summary>
        /// Returns null in this stub, so a null IMvxTrace is registered unless Setup overrides
        /// this. MvvmCross's setup returns its debug trace by default.
        /// </summary>
        protected virtual IMvxTrace CreateDebugTrace() => null;

        protected virtual IMvxIoCProvider CreateIocProvider() => new MvxSimpleIoCContainer();

        /// <summary>
        /// Returns null in this stub, so a Setup that does not override this registers a null
        /// presenter. MvvmCross's Android setup builds its own view presenter by default.
        /// </summary>
        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => null;

        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry)
        {
        }

        sealed class MvxLooperDispatcher : IMvxMainThreadDispatcher
        {
            /// <summary>
            /// The stub ignores maskExceptions and returns true in every case, so an exception from
            /// action reaches the caller or the looper. MvvmCross's Android dispatcher catches and
            /// traces such exceptions when maskExceptions is true.
            /// </summary>
            public bool RequestMainThreadAction(Action action, bool maskExceptions = true)
            {
                if (Looper.MainLooper.IsCurrentThread)
                    action();
                else
                    new Handler().Post(action);
                return true;
            }
        }
    }
}

namespace MvvmCross.Droid.FullFragging.Views
{
    /// <summary>An activity bound to its view model, loaded from the request that started it.</summary>
    public abstract class MvxActivity : Activity, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
        MvxAndroidBindingContext bindingContext;

        public IMvxBindingContext BindingContext => bindingContext ?? (bindingContext = new MvxAndroidBindingContext(this, this));

        public object DataContext { get => BindingContext.DataContext; set => BindingContext.DataContext = value; }

        public IMvxViewModel ViewModel { get => DataContext as IMvxViewModel; set => DataContext = value; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            MvvmCross.Droid.Platform.MvxAndroidCurrentTopActivity.Instance.Activity = this;
            var id = Intent?.GetStringExtra(MvvmCross.Droid.Views.MvxViewsContainer.RequestExtra);
            if (id != null && MvvmCross.Droid.Views.MvxViewsContainer.PendingRequests.TryGetValue(id, out var request))
            {
                MvvmCross.Droid.Views.MvxViewsContainer.PendingRequests.Remove(id);
                ViewModel = new MvxViewModelLoader().LoadViewModel(request);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            MvvmCross.Droid.Platform.MvxAndroidCurrentTopActivity.Instance.Activity = this;
        }

        /// <summary>The layout is inflated with its bindings to the view model.</summary>
        public override void SetContentView(int layoutResId) => SetContentView(this.BindingInflate(layoutResId, null));

        protected override void OnDestroy()
        {
            if (MvvmCross.Droid.Platform.MvxAndroidCurrentTopActivity.Instance.Activity == this)
                MvvmCross.Droid.Platform.MvxAndroidCurrentTopActivity.Instance.Activity = null;
            base.OnDestroy();
        }
    }
}

namespace MvvmCross.Droid.FullFragging.Fragments
{
    /// <summary>A fragment bound to the view model the presenter gives it.</summary>
    public abstract class MvxFragment : Fragment, IMvxBindingContextOwner, IMvxLayoutInflaterHolder
    {
        MvxAndroidBindingContext bindingContext;

        public IMvxBindingContext BindingContext => bindingContext ?? (bindingContext = new MvxAndroidBindingContext(null, this));

        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);

        public object DataContext { get => BindingContext.DataContext; set => BindingContext.DataContext = value; }

        public IMvxViewModel ViewModel { get => DataContext as IMvxViewModel; set => DataContext = value; }

        public override void OnDestroyView()
        {
            bindingContext?.ClearAllBindings();
            base.OnDestroyView();
        }
    }
}
