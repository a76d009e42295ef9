// Stand-in for MvvmCross (MvvmCross.Core.ViewModels and MvvmCross.Core.Views): property change notification,
// view models with their lifecycle (IoC construction, Init with the navigation parameters, Start), navigation
// handed to the host's presenter, commands, and the application with its app start.
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>Raises PropertyChanged on the main thread (through MvxMainThreadDispatcher).</summary>
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            var member = property.Body as MemberExpression ?? (property.Body as UnaryExpression)?.Operand as MemberExpression;
            RaisePropertyChanged(member?.Member.Name);
        }

        protected void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            var args = new PropertyChangedEventArgs(whichProperty);
            MvxMainThreadDispatcher.Run(() => PropertyChanged?.Invoke(this, args));
        }

        protected void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(string.Empty);
        }
    }

    public interface IMvxViewModel
    {
        void Start();

        /// <summary>The view model's texts by key, for views that only know IMvxViewModel.</summary>
        string this[string key] { get; }
    }

    /// <summary>A request to show a view model: its type and the navigation parameters as JSON (null for none).</summary>
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, string parameterJson)
        {
            ViewModelType = viewModelType;
            ParameterJson = parameterJson;
        }

        public Type ViewModelType { get; }

        public string ParameterJson { get; }

        public static MvxViewModelRequest For<TViewModel>(object parameterValues) where TViewModel : IMvxViewModel
        {
            return new MvxViewModelRequest(typeof(TViewModel), parameterValues == null ? null : JsonConvert.SerializeObject(parameterValues));
        }
    }

    /// <summary>
    /// Builds the view model of a request: constructs it through the IoC provider, calls each public Init method
    /// with the parameters matched by name (case-insensitive; an Init taking one object gets the whole parameter
    /// object), then Start.
    /// </summary>
    public class MvxViewModelLoader
    {
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)Mvx.IoCProvider.Resolve(request.ViewModelType);
            var values = request.ParameterJson == null ? new JObject() : JObject.Parse(request.ParameterJson);
            foreach (var init in viewModel.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == "Init"))
            {
                var parameters = init.GetParameters();
                init.Invoke(viewModel, parameters.Select(p => ValueFor(p, values, parameters.Length)).ToArray());
            }
            viewModel.Start();
            return viewModel;
        }

        private static object ValueFor(ParameterInfo parameter, JObject values, int count)
        {
            var type = parameter.ParameterType;
            if (count == 1 && type.IsClass && type != typeof(string))
                return values.ToObject(type);
            var token = values.Properties().FirstOrDefault(p => string.Equals(p.Name, parameter.Name, StringComparison.OrdinalIgnoreCase))?.Value;
            if (token != null)
                return token.ToObject(type);
            if (parameter.HasDefaultValue)
                return parameter.DefaultValue;
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>Navigation goes to the IMvxViewPresenter registered in the IoC provider, on the main thread.</summary>
    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
        {
            var request = MvxViewModelRequest.For<TViewModel>(parameterValuesObject);
            MvxMainThreadDispatcher.Run(() => Mvx.Resolve<IMvxViewPresenter>().Show(request));
            return true;
        }
    }

    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        public virtual void Start()
        {
        }

        /// <summary>Goes to the indexer the view model's own class declares.</summary>
        string IMvxViewModel.this[string key] => ((dynamic)this)[key];

        protected bool Close(IMvxViewModel viewModel)
        {
            MvxMainThreadDispatcher.Run(() => Mvx.Resolve<IMvxViewPresenter>().Close(viewModel));
            return true;
        }
    }

    /// <summary>Execute runs the action only when CanExecute allows it.</summary>
    public class MvxCommand : ICommand
    {
        private readonly Action _execute;
        private readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            MvxMainThreadDispatcher.Run(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
        }
    }

    public class MvxCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(Typed(parameter));

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute(Typed(parameter));
        }

        public void RaiseCanExecuteChanged()
        {
            MvxMainThreadDispatcher.Run(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));
        }

        private static T Typed(object parameter) => parameter is T typed ? typed : default(T);
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }

    /// <summary>Shows the first view model through the presenter.</summary>
    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        public void Start(object hint = null)
        {
            Mvx.Resolve<IMvxViewPresenter>().Show(MvxViewModelRequest.For<TViewModel>(hint));
        }
    }

    public interface IMvxApplication
    {
        void Initialize();
    }

    /// <summary>RegisterAppStart puts the app start into the IoC provider as IMvxAppStart, for the host to start.</summary>
    public abstract class MvxApplication : IMvxApplication
    {
        public virtual void Initialize()
        {
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>());
        }
    }
}

namespace MvvmCross.Core.Views
{
    using MvvmCross.Core.ViewModels;

    /// <summary>The host's presenter: shows the view of a request (loading its view model) and closes a view model's view.</summary>
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);

        void Close(IMvxViewModel viewModel);
    }
}
