// Stand-in for MvvmCross (MvvmCross.Platform): the static IoC facade, the IoC provider contract with a simple
// default provider, and the main-thread dispatcher seam.
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform.IoC;

namespace MvvmCross.Platform
{
    public static class Mvx
    {
        private static IMvxIoCProvider _ioCProvider;

        /// <summary>The provider every Resolve and Register goes to; set by the host's setup, a simple container otherwise.</summary>
        public static IMvxIoCProvider IoCProvider
        {
            get { return _ioCProvider ?? (_ioCProvider = new MvxSimpleIoCContainer()); }
            set { _ioCProvider = value; }
        }

        public static T Resolve<T>() where T : class => IoCProvider.Resolve<T>();

        public static bool CanResolve<T>() where T : class => IoCProvider.CanResolve<T>();

        public static void RegisterSingleton<T>(T instance) where T : class => IoCProvider.RegisterSingleton(instance);

        public static void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom => IoCProvider.RegisterType<TFrom, TTo>();
    }
}

namespace MvvmCross.Platform.IoC
{
    public interface IMvxIoCProvider
    {
        bool CanResolve<T>() where T : class;

        T Resolve<T>() where T : class;

        /// <summary>Resolves a registered type, or builds an unregistered concrete type through its constructor.</summary>
        object Resolve(Type type);

        void RegisterSingleton<T>(T instance) where T : class;

        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
    }

    /// <summary>
    /// Default provider: singletons and type mappings in a dictionary; concrete types are built through their
    /// longest public constructor with each parameter resolved in turn.
    /// </summary>
    public class MvxSimpleIoCContainer : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _registrations = new Dictionary<Type, Func<object>>();
        private readonly object _lock = new object();

        public bool CanResolve<T>() where T : class
        {
            lock (_lock)
                return _registrations.ContainsKey(typeof(T));
        }

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type)
        {
            Func<object> factory;
            lock (_lock)
                _registrations.TryGetValue(type, out factory);
            if (factory != null)
                return factory();
            if (type.IsInterface || type.IsAbstract)
                throw new InvalidOperationException($"Failed to resolve type {type.FullName}");
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        public void RegisterSingleton<T>(T instance) where T : class
        {
            lock (_lock)
                _registrations[typeof(T)] = () => instance;
        }

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
        {
            lock (_lock)
                _registrations[typeof(TFrom)] = () => Resolve(typeof(TTo));
        }
    }
}

namespace MvvmCross.Platform.Core
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
    }

    public static class MvxMainThreadDispatcher
    {
        /// <summary>The host's UI-thread dispatcher; with none set, actions run on the calling thread.</summary>
        public static IMvxMainThreadDispatcher Instance { get; set; }

        public static void Run(Action action)
        {
            if (Instance == null)
                action();
            else
                Instance.RequestMainThreadAction(action);
        }
    }
}

namespace MvvmCross.Platform.Converters
{
    using System.Globalization;

    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a TFrom reaches the typed Convert as default(TFrom) in this
            // stub. MvvmCross instead catches the failed cast and returns
            // MvxBindingConstant.UnsetValue.
            return Convert(value is TFrom from ? from : default(TFrom), targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack(value is TTo to ? to : default(TTo), targetType, parameter, culture);
        }

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
