using System;
using MvvmCross.Platform.IoC;
using Ninject;
using Ninject.Modules;

namespace InstallApp.Droid.Helpers
{
    /// <summary>
    /// MvvmCross's IoC over one Ninject kernel loaded with the app's modules: MvvmCross's own
    /// registrations go into the same kernel, and unbound concrete classes (view models, dashboard
    /// commands) are built by Ninject with their constructor arguments resolved.
    /// </summary>
    public class NinjectMvxIocProvider : IMvxIoCProvider
    {
        public NinjectMvxIocProvider(params INinjectModule[] modules)
        {
            Kernel = new StandardKernel(modules);
        }

        public IKernel Kernel { get; }

        public bool CanResolve<T>() where T : class => Kernel.CanResolve<T>();

        public T Resolve<T>() where T : class => Kernel.Get<T>();

        public object Resolve(Type type) => Kernel.Get(type);

        public void RegisterSingleton<T>(T instance) where T : class => Kernel.Rebind<T>().ToConstant(instance);

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom => Kernel.Rebind<TFrom>().To<TTo>();
    }
}
