// Stand-in for MvvmCross 5's data binding on Android: MvxBind attributes of the layouts parsed ("Text LoginName;
// Click LoginCommand, CommandParameter=1; Visibility IsBusy, Converter=Visibility"), bound both ways along property
// paths with value converters by name, custom target bindings, the fluent binding set, and the bindable list views
// with their item templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Bindings.Target;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding
{
    public enum MvxBindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneTime,
        OneWayToSource,
    }

    /// <summary>One binding: a source path on the data context to a target on a view.</summary>
    public sealed class MvxBinding : IDisposable
    {
        readonly IMvxTargetBinding target;
        readonly string[] path;
        readonly IMvxValueConverter converter;
        readonly object converterParameter;
        readonly MvxBindingMode mode;
        readonly List<INotifyPropertyChanged> watched = new List<INotifyPropertyChanged>();
        object source;
        bool updating;

        public MvxBinding(IMvxTargetBinding target, string path, IMvxValueConverter converter, object converterParameter, MvxBindingMode mode)
        {
            this.target = target;
            // Only dotted property names are read: an indexed step such as Items[0] finds no
            // property here, since indexers are skipped below, where MvvmCross binds through
            // indexers.
            this.path = string.IsNullOrEmpty(path) || path == "." ? new string[0] : path.Split('.');
            this.converter = converter;
            this.converterParameter = converterParameter;
            this.mode = mode == MvxBindingMode.Default ? target.DefaultMode : mode;
            if (this.mode == MvxBindingMode.TwoWay || this.mode == MvxBindingMode.OneWayToSource)
                target.ValueChanged += OnTargetValueChanged;
        }

        public object DataContext
        {
            get => source;
            set
            {
                source = value;
                if (mode != MvxBindingMode.OneWayToSource)
                    Push();
            }
        }

        void Push()
        {
            foreach (var w in watched)
                w.PropertyChanged -= OnSourceChanged;
            watched.Clear();
            object value = source;
            foreach (var name in path)
            {
                if (value is INotifyPropertyChanged npc && mode != MvxBindingMode.OneTime)
                {
                    npc.PropertyChanged += OnSourceChanged;
                    watched.Add(npc);
                }
                try { value = value == null ? null : Property(value.GetType(), name)?.GetValue(value); }
                catch (TargetInvocationException e)
                {
                    // As in MvvmCross: a getter that throws leaves the value unset; the target keeps what it shows.
                    Android.Util.Log.Warn("MvxBind", $"{name}: {e.InnerException?.Message}");
                    return;
                }
            }
            if (converter != null)
                value = converter.Convert(value, target.TargetType, converterParameter, CultureInfo.CurrentUICulture);
            updating = true;
            try { target.SetValue(value); }
            finally { updating = false; }
        }

        void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = watched.IndexOf((INotifyPropertyChanged)sender);
            if (index >= 0 && (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == path[index]))
                Push();
        }

        void OnTargetValueChanged(object sender, MvxTargetChangedEventArgs e)
        {
            if (updating || path.Length == 0)
                return;
            object owner = source;
            for (var i = 0; i < path.Length - 1 && owner != null; i++)
                owner = Property(owner.GetType(), path[i])?.GetValue(owner);
            var property = owner == null ? null : Property(owner.GetType(), path[path.Length - 1]);
            if (property == null || !property.CanWrite)
                return;
            var value = converter != null ? converter.ConvertBack(e.Value, property.PropertyType, converterParameter, CultureInfo.CurrentUICulture) : e.Value;
            property.SetValue(owner, MvxTargetBinding.ChangeType(value, property.PropertyType));
        }

        static PropertyInfo Property(Type type, string name) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.Name == name && p.GetIndexParameters().Length == 0).OrderBy(p => p.DeclaringType == type ? 0 : 1).FirstOrDefault();

        public void Dispose()
        {
            foreach (var w in watched)
                w.PropertyChanged -= OnSourceChanged;
            watched.Clear();
            target.ValueChanged -= OnTargetValueChanged;
            target.Dispose();
        }

        /// <summary>"Text LoginName; Click LoginCommand, CommandParameter=1" to the bindings on a view.</summary>
        public static IEnumerable<MvxBinding> Parse(object view, string description)
        {
            foreach (var part in description.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Only Converter, ConverterParameter, Mode and CommandParameter are used; other
                // options, such as FallbackValue, are ignored here, unlike MvvmCross. Parts are
                // split at every comma and semicolon, so a quoted parameter holding one is cut
                // apart, where MvvmCross reads a quoted string whole.
                var pieces = part.Split(',').Select(p => p.Trim()).ToArray();
                var head = pieces[0].Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                var options = pieces.Skip(1).Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0].Trim(), p => p.Length > 1 ? p[1].Trim().Trim('\'', '"') : null);
                options.TryGetValue("Converter", out var converterName);
                var converterParameter = options.TryGetValue("ConverterParameter", out var cp) ? Literal(cp) : null;
                options.TryGetValue("Mode", out var modeName);
                var commandParameter = options.TryGetValue("CommandParameter", out var p) ? Literal(p) : null;
                var target = MvxTargetBindingFactoryRegistry.Instance.Create(view, head[0], commandParameter);
                var converter = converterName == null ? null : MvxValueConverterRegistry.Find(converterName) ?? throw new InvalidOperationException($"no value converter {converterName}");
                var mode = modeName == null ? MvxBindingMode.Default : (MvxBindingMode)Enum.Parse(typeof(MvxBindingMode), modeName);
                yield return new MvxBinding(target, head.Length > 1 ? head[1] : null, converter, converterParameter, mode);
            }
        }

        static object Literal(string text) => int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : bool.TryParse(text, out var b) ? (object)b : text;
    }

    /// <summary>Value converters by name: a FooValueConverter or FooConverter is "Foo".</summary>
    public static class MvxValueConverterRegistry
    {
        static readonly Dictionary<string, IMvxValueConverter> converters = new Dictionary<string, IMvxValueConverter>();

        public static void Register(string name, IMvxValueConverter converter) => converters[name] = converter;

        public static IMvxValueConverter Find(string name) => converters.TryGetValue(name, out var c) ? c : null;

        public static void RegisterAll(Assembly assembly)
        {
            foreach (var t in assembly.GetTypes().Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructor(Type.EmptyTypes) != null))
            {
                var name = t.Name.EndsWith("ValueConverter") ? t.Name.Substring(0, t.Name.Length - 14) : t.Name.EndsWith("Converter") ? t.Name.Substring(0, t.Name.Length - 9) : t.Name;
                Register(name, (IMvxValueConverter)Activator.CreateInstance(t));
            }
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    public class MvxTargetChangedEventArgs : EventArgs
    {
        public MvxTargetChangedEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; }
    }

    public interface IMvxTargetBinding : IDisposable
    {
        Type TargetType { get; }

        MvxBindingMode DefaultMode { get; }

        void SetValue(object value);

        event EventHandler<MvxTargetChangedEventArgs> ValueChanged;
    }

    public abstract class MvxTargetBinding : IMvxTargetBinding
    {
        protected MvxTargetBinding(object target)
        {
            Target = target;
        }

        public object Target { get; }

        public abstract Type TargetType { get; }

        public virtual MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        public event EventHandler<MvxTargetChangedEventArgs> ValueChanged;

        public void SetValue(object value) => SetValueImpl(Target, ChangeType(value, TargetType));

        protected abstract void SetValueImpl(object target, object value);

        protected void FireValueChanged(object newValue) => ValueChanged?.Invoke(this, new MvxTargetChangedEventArgs(newValue));

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool isDisposing)
        {
        }

        /// <summary>Text targets take any value as its text; other values convert where they can.</summary>
        public static object ChangeType(object value, Type type)
        {
            if (type == null || type == typeof(object) || value == null && !type.IsValueType)
                return value;
            if (value == null)
                return Activator.CreateInstance(type);
            if (type.IsInstanceOfType(value))
                return value;
            if (type == typeof(string))
                return value.ToString();
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsEnum)
                return Enum.Parse(underlying, value.ToString(), true);
            try { return Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture); }
            catch (Exception) { return underlying.IsValueType ? Activator.CreateInstance(underlying) : null; }
        }
    }

    /// <summary>A settable property of the view; two way when the view raises "{Name}Changed" or is a known editor.</summary>
    sealed class MvxPropertyTargetBinding : MvxTargetBinding
    {
        readonly PropertyInfo property;
        readonly EventInfo changed;
        readonly Delegate handler;

        public MvxPropertyTargetBinding(object target, PropertyInfo property) : base(target)
        {
            this.property = property;
            changed = target.GetType().GetEvent(property.Name + "Changed")
                ?? (property.Name == "Text" && target is EditText ? target.GetType().GetEvent("TextChanged") : null)
                ?? (property.Name == "Checked" ? target.GetType().GetEvent("CheckedChange") : null)
                ?? (property.Name == "Progress" ? target.GetType().GetEvent("ProgressChanged") : null);
            if (changed != null)
            {
                var args = changed.EventHandlerType.GetMethod("Invoke").GetParameters();
                var s = Expression.Parameter(args[0].ParameterType);
                var e = Expression.Parameter(args[1].ParameterType);
                handler = Expression.Lambda(changed.EventHandlerType, Expression.Call(Expression.Constant(this), typeof(MvxPropertyTargetBinding).GetMethod(nameof(OnChanged), BindingFlags.NonPublic | BindingFlags.Instance)), s, e).Compile();
                changed.AddEventHandler(target, handler);
            }
        }

        public override Type TargetType => property.PropertyType;

        public override MvxBindingMode DefaultMode => changed != null ? MvxBindingMode.TwoWay : MvxBindingMode.OneWay;

        void OnChanged() => FireValueChanged(property.GetValue(Target));

        protected override void SetValueImpl(object target, object value)
        {
            if (!Equals(property.GetValue(target), value))
                property.SetValue(target, value);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing && changed != null)
                changed.RemoveEventHandler(Target, handler);
        }
    }

    /// <summary>A view's Click runs the command with the binding's parameter; the view is enabled as the command can execute.</summary>
    sealed class MvxClickTargetBinding : MvxTargetBinding
    {
        readonly object parameter;
        ICommand command;

        public MvxClickTargetBinding(View view, object parameter) : base(view)
        {
            this.parameter = parameter;
            view.Click += OnClick;
        }

        public override Type TargetType => typeof(ICommand);

        void OnClick(object sender, EventArgs e)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }

        protected override void SetValueImpl(object target, object value)
        {
            if (command != null)
                command.CanExecuteChanged -= OnCanExecuteChanged;
            command = value as ICommand;
            if (command != null)
                command.CanExecuteChanged += OnCanExecuteChanged;
            OnCanExecuteChanged(this, EventArgs.Empty);
        }

        void OnCanExecuteChanged(object sender, EventArgs e) => ((View)Target).Enabled = command == null || command.CanExecute(parameter);

        protected override void Dispose(bool isDisposing)
        {
            ((View)Target).Click -= OnClick;
            if (command != null)
                command.CanExecuteChanged -= OnCanExecuteChanged;
        }
    }

    /// <summary>An ImageView shows the drawable of the given name.</summary>
    sealed class MvxDrawableNameTargetBinding : MvxTargetBinding
    {
        public MvxDrawableNameTargetBinding(ImageView view) : base(view)
        {
        }

        public override Type TargetType => typeof(string);

        protected override void SetValueImpl(object target, object value)
        {
            if (value is string name)
                ((ImageView)target).SetImageResource(AppResources.Id("Drawable", name));
        }
    }

    /// <summary>A binding target given in code (the fluent set's For), set through the member's expression.</summary>
    sealed class MvxMemberTargetBinding : MvxTargetBinding
    {
        readonly MemberInfo member;

        public MvxMemberTargetBinding(object target, MemberInfo member) : base(target)
        {
            this.member = member;
        }

        public override Type TargetType => member is PropertyInfo p ? p.PropertyType : ((FieldInfo)member).FieldType;

        protected override void SetValueImpl(object target, object value)
        {
            if (member is PropertyInfo p)
                p.SetValue(target, value);
            else
                ((FieldInfo)member).SetValue(target, value);
        }
    }
}

namespace MvvmCross.Binding.Bindings.Target.Construction
{
    public interface IMvxTargetBindingFactoryRegistry
    {
        void RegisterFactory(Type viewType, string name, Func<object, IMvxTargetBinding> factory);
    }

    /// <summary>Custom factories first (most derived view type wins), then Click, DrawableName and the view's properties.</summary>
    public sealed class MvxTargetBindingFactoryRegistry : IMvxTargetBindingFactoryRegistry
    {
        readonly List<Tuple<Type, string, Func<object, IMvxTargetBinding>>> factories = new List<Tuple<Type, string, Func<object, IMvxTargetBinding>>>();

        public static MvxTargetBindingFactoryRegistry Instance { get; } = new MvxTargetBindingFactoryRegistry();

        public void RegisterFactory(Type viewType, string name, Func<object, IMvxTargetBinding> factory) => factories.Add(Tuple.Create(viewType, name, factory));

        public IMvxTargetBinding Create(object view, string name, object commandParameter)
        {
            var custom = factories.Where(f => f.Item2 == name && f.Item1.IsInstanceOfType(view)).OrderBy(f => Depth(view.GetType(), f.Item1)).FirstOrDefault();
            if (custom != null)
                return custom.Item3(view);
            if (name == "Click" && view is View v)
                return new MvxClickTargetBinding(v, commandParameter);
            if (name == "DrawableName" && view is ImageView image)
                return new MvxDrawableNameTargetBinding(image);
            var property = view.GetType().GetProperties().Where(p => p.Name == name && p.CanWrite).OrderBy(p => Depth(view.GetType(), p.DeclaringType)).FirstOrDefault()
                ?? throw new InvalidOperationException($"{view.GetType().Name} has no bindable {name}");
            return new MvxPropertyTargetBinding(view, property);
        }

        static int Depth(Type type, Type baseType)
        {
            var d = 0;
            for (var t = type; t != null && t != baseType; t = t.BaseType)
                d++;
            return d;
        }
    }

    public static class MvxTargetBindingFactoryRegistryExtensions
    {
        public static void RegisterCustomBindingFactory<TView>(this IMvxTargetBindingFactoryRegistry registry, string customName, Func<TView, IMvxTargetBinding> creator) where TView : class
            => registry.RegisterFactory(typeof(TView), customName, v => creator((TView)v));
    }
}

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }

        void Add(MvxBinding binding);
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwner, TSource> CreateBindingSet<TOwner, TSource>(this TOwner owner) where TOwner : class, IMvxBindingContextOwner
            => new MvxFluentBindingDescriptionSet<TOwner, TSource>(owner);
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        readonly TOwningTarget owner;
        readonly List<Func<MvxBinding>> descriptions = new List<Func<MvxBinding>>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner)
        {
            this.owner = owner;
        }

        public MvxFluentBindingDescription<TChildTarget, TSource> Bind<TChildTarget>(TChildTarget target) where TChildTarget : class
        {
            var description = new MvxFluentBindingDescription<TChildTarget, TSource>(target);
            descriptions.Add(description.Create);
            return description;
        }

        public void Apply()
        {
            foreach (var d in descriptions)
                owner.BindingContext.Add(d());
        }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> where TTarget : class
    {
        readonly TTarget target;
        MemberInfo targetMember;
        string sourcePath;
        string converterName;
        object converterParameter;

        public MvxFluentBindingDescription(TTarget target)
        {
            this.target = target;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For(Expression<Func<TTarget, object>> targetProperty)
        {
            targetMember = Member(targetProperty.Body);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To(Expression<Func<TSource, object>> sourceProperty)
        {
            var names = new List<string>();
            for (var e = Unwrap(sourceProperty.Body) as MemberExpression; e != null; e = Unwrap(e.Expression) as MemberExpression)
                names.Insert(0, e.Member.Name);
            sourcePath = string.Join(".", names);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(string converterName, object converterParameter = null)
        {
            this.converterName = converterName;
            this.converterParameter = converterParameter;
            return this;
        }

        /// <summary>
        /// Every fluent binding is OneWay in this stub, where MvvmCross uses the target's default
        /// mode, two way for an edit field's text. A Bind with no For leaves no target member,
        /// where MvvmCross binds the view's default property.
        /// </summary>
        internal MvxBinding Create() => new MvxBinding(new MvvmCross.Binding.Bindings.Target.MvxMemberTargetBindingFactory(target, targetMember).Create(), sourcePath,
            converterName == null ? null : MvxValueConverterRegistry.Find(converterName), converterParameter, MvxBindingMode.OneWay);

        static Expression Unwrap(Expression e) => e is UnaryExpression u ? u.Operand : e;

        static MemberInfo Member(Expression e) => ((MemberExpression)Unwrap(e)).Member;
    }
}

namespace MvvmCross.Binding.Bindings.Target
{
    sealed class MvxMemberTargetBindingFactory
    {
        readonly object target;
        readonly MemberInfo member;

        public MvxMemberTargetBindingFactory(object target, MemberInfo member)
        {
            this.target = target;
            this.member = member;
        }

        public IMvxTargetBinding Create() => new MvxMemberTargetBinding(target, member);
    }
}

namespace MvvmCross.Binding.Droid.Target
{
    public abstract class MvxAndroidTargetBinding : MvxTargetBinding
    {
        protected MvxAndroidTargetBinding(object target) : base(target)
        {
        }
    }
}

namespace MvvmCross.Binding.Droid.BindingContext
{
    using MvvmCross.Binding.BindingContext;

    public interface IMvxLayoutInflaterHolder
    {
        LayoutInflater LayoutInflater { get; }
    }

    public interface IMvxAndroidBindingContext : IMvxBindingContext
    {
        View BindingInflate(int resourceId, ViewGroup viewGroup);
    }

    /// <summary>Inflates layouts binding each view's MvxBind to the data context; a new data context rebinds them all.</summary>
    public class MvxAndroidBindingContext : IMvxAndroidBindingContext
    {
        readonly Context context;
        readonly IMvxLayoutInflaterHolder layoutInflaterHolder;
        readonly List<MvxBinding> bindings = new List<MvxBinding>();
        object dataContext;

        public MvxAndroidBindingContext(Context context, IMvxLayoutInflaterHolder layoutInflaterHolder, object source = null)
        {
            this.context = context;
            this.layoutInflaterHolder = layoutInflaterHolder;
            dataContext = source;
        }

        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                foreach (var b in bindings.ToArray())
                    b.DataContext = value;
            }
        }

        public void Add(MvxBinding binding)
        {
            bindings.Add(binding);
            binding.DataContext = dataContext;
        }

        public void ClearAllBindings()
        {
            foreach (var b in bindings)
                b.Dispose();
            bindings.Clear();
        }

        public virtual View BindingInflate(int resourceId, ViewGroup viewGroup)
        {
            var made = new List<Tuple<View, string>>();
            var inflater = (layoutInflaterHolder?.LayoutInflater ?? LayoutInflater.From(context)).CloneInContext(layoutInflaterHolder?.LayoutInflater?.Context ?? context);
            inflater.ViewCreated = (view, attrs) =>
            {
                if (attrs.GetAttributeValue(null, "MvxBind") is string bind)
                    made.Add(Tuple.Create(view, bind));
            };
            var root = inflater.Inflate(resourceId, viewGroup);
            foreach (var m in made)
                foreach (var b in MvxBinding.Parse(m.Item1, m.Item2))
                    Add(b);
            return root;
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
            => ((IMvxAndroidBindingContext)owner.BindingContext).BindingInflate(resourceId, viewGroup);
    }
}

namespace MvvmCross.Binding.Droid.ResourceHelpers
{
    public interface IMvxAndroidBindingResource
    {
        int[] ListViewStylableGroupId { get; }

        int ListViewItemTemplateId { get; }

        int[] ExpandableListViewStylableGroupId { get; }

        int ExpandableListViewGroupItemTemplateId { get; }
    }

    /// <summary>The binding attributes as the app's Resource.Styleable declares them.</summary>
    public sealed class MvxAndroidBindingResource : MvvmCross.Platform.Core.MvxSingleton<IMvxAndroidBindingResource>, IMvxAndroidBindingResource
    {
        public MvxAndroidBindingResource()
        {
            Instance = this;
        }

        static object Styleable(string name) => AppResources.ResourceClass?.GetNestedType("Styleable")?.GetField(name)?.GetValue(null);

        public int[] ListViewStylableGroupId => (int[])Styleable("MvxListView");

        public int ListViewItemTemplateId => (int)Styleable("MvxListView_MvxItemTemplate");

        public int[] ExpandableListViewStylableGroupId => (int[])Styleable("MvxExpandableListView");

        public int ExpandableListViewGroupItemTemplateId => (int)Styleable("MvxExpandableListView_MvxGroupItemTemplate");
    }
}

namespace MvvmCross.Binding.Droid.Views
{
    using MvvmCross.Binding.Droid.BindingContext;
    using MvvmCross.Binding.Droid.ResourceHelpers;

    public static class MvxAttributeHelpers
    {
        /// <summary>The layout id in the attribute at the index of a styleable group (e.g. MvxListView_MvxItemTemplate), 0 if absent.</summary>
        public static int ReadAttributeValue(Context context, IAttributeSet attrs, int[] groupId, int requiredAttributeId)
        {
            var styleable = AppResources.ResourceClass?.GetNestedType("Styleable");
            var group = styleable?.GetFields().FirstOrDefault(f => !f.IsLiteral && f.GetValue(null) == groupId)?.Name;
            var attr = styleable?.GetFields().FirstOrDefault(f => f.IsLiteral && f.Name.StartsWith(group + "_") && (int)f.GetRawConstantValue() == requiredAttributeId)?.Name.Substring(group.Length + 1);
            return attr == null ? 0 : AppResources.Reference(attrs?.GetAttributeValue(null, attr));
        }

        public static int ReadListItemTemplateId(Context context, IAttributeSet attrs)
        {
            var r = MvvmCross.Platform.Core.MvxSingleton<IMvxAndroidBindingResource>.Instance;
            return ReadAttributeValue(context, attrs, r.ListViewStylableGroupId, r.ListViewItemTemplateId);
        }
    }

    public interface IMvxListItemView
    {
        View Content { get; }

        int TemplateId { get; }

        object DataContext { get; set; }
    }

    /// <summary>A list row: the item template inflated and bound to the row's item.</summary>
    public class MvxListItemView : FrameLayout, IMvxListItemView, MvvmCross.Binding.BindingContext.IMvxBindingContextOwner
    {
        readonly MvxAndroidBindingContext bindingContext;

        public MvxListItemView(Context context, LayoutInflater inflater, object dataContext, int templateId) : base(context)
        {
            TemplateId = templateId;
            bindingContext = new MvxAndroidBindingContext(context, null, dataContext);
            Content = templateId == 0 ? new TextView(context) { Text = dataContext?.ToString() } : bindingContext.BindingInflate(templateId, null);
            AddView(Content);
        }

        public View Content { get; }

        public int TemplateId { get; }

        public MvvmCross.Binding.BindingContext.IMvxBindingContext BindingContext => bindingContext;

        public object DataContext { get => bindingContext.DataContext; set => bindingContext.DataContext = value; }
    }

    public interface IMvxAdapter : IListAdapter
    {
        IEnumerable ItemsSource { get; set; }

        int ItemTemplateId { get; set; }

        object GetRawItem(int position);

        int GetPosition(object value);
    }

    /// <summary>Rows from ItemsSource (refreshed when it raises CollectionChanged), each from the item template.</summary>
    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        IEnumerable itemsSource;
        List<object> items = new List<object>();

        public MvxAdapter(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int ItemTemplateId { get; set; }

        public int DropDownItemTemplateId { get; set; }

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set => SetItemsSource(value);
        }

        protected virtual void SetItemsSource(IEnumerable value)
        {
            if (itemsSource is INotifyCollectionChanged old)
                old.CollectionChanged -= OnCollectionChanged;
            itemsSource = value;
            if (itemsSource is INotifyCollectionChanged now)
                now.CollectionChanged += OnCollectionChanged;
            OnCollectionChanged(this, null);
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            items = itemsSource?.Cast<object>().ToList() ?? new List<object>();
            NotifyDataSetChanged();
        }

        public override int Count => items.Count;

        public object GetRawItem(int position) => position >= 0 && position < items.Count ? items[position] : null;

        public int GetPosition(object value) => items.IndexOf(value);

        public override Java.Lang.Object GetItem(int position) => GetRawItem(position) as Java.Lang.Object;

        public override View GetView(int position, View convertView, ViewGroup parent) => GetBindableView(convertView, GetRawItem(position), parent, ItemTemplateId);

        protected virtual View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
        {
            var view = convertView is MvxListItemView row && row.TemplateId == templateId ? row : new MvxListItemView(Context, null, dataContext, templateId);
            BindBindableView(dataContext, view);
            return view;
        }

        protected virtual void BindBindableView(object source, IMvxListItemView viewToUse) => viewToUse.DataContext = source;
    }

    /// <summary>A bindable list: ItemsSource, item template (MvxItemTemplate), ItemClick and ItemLongClick commands.</summary>
    public class MvxListView : ListView
    {
        public MvxListView(Context context, IAttributeSet attrs) : this(context, attrs, new MvxAdapter(context))
        {
        }

        public MvxListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) : base(context, attrs)
        {
            adapter.ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs);
            Adapter = adapter;
            base.ItemClick += (s, e) => ExecuteCommandOnItem(ItemClick, e.Position);
            base.ItemLongClick += (s, e) => ExecuteCommandOnItem(ItemLongClick, e.Position);
        }

        public new IMvxAdapter Adapter
        {
            get => (IMvxAdapter)base.Adapter;
            set => base.Adapter = value;
        }

        public IEnumerable ItemsSource
        {
            get => Adapter.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public new ICommand ItemClick { get; set; }

        public new ICommand ItemLongClick { get; set; }

        protected virtual void ExecuteCommandOnItem(ICommand command, int position)
        {
            var item = Adapter.GetRawItem(position);
            if (command != null && item != null && command.CanExecute(item))
                command.Execute(item);
        }
    }

    public class MvxSpinner : Spinner
    {
        readonly MvxAdapter adapter;

        public MvxSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            adapter = new MvxAdapter(context) { ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs) };
            Adapter = adapter;
            // Selecting only updates SelectedItem and raises SelectedItemChanged; MvvmCross's
            // spinner also runs its HandleItemSelected command, which this one lacks.
            ItemSelected += (s, e) =>
            {
                SelectedItem = adapter.GetRawItem(e.Position);
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public IEnumerable ItemsSource { get => adapter.ItemsSource; set => adapter.ItemsSource = value; }

        /// <summary>Setting it selects the item's row, as the view model's value is shown.</summary>
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                selectedItem = value;
                var position = Enumerable.Range(0, adapter.Count).FirstOrDefault(i => Equals(adapter.GetRawItem(i), value), -1);
                if (position >= 0)
                    SetSelection(position);
            }
        }
        object selectedItem;

        public event EventHandler SelectedItemChanged;
    }

    /// <summary>Typed text goes to PartialText; picking a suggestion sets SelectedObject.</summary>
    public class MvxAutoCompleteTextView : AutoCompleteTextView
    {
        readonly MvxAdapter adapter;

        public MvxAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            adapter = new MvxAdapter(context) { ItemTemplateId = MvxAttributeHelpers.ReadListItemTemplateId(context, attrs) };
            Adapter = adapter;
            TextChanged += (s, e) => { PartialText = Text; PartialTextChanged?.Invoke(this, EventArgs.Empty); };
            ItemClick += (s, e) =>
            {
                SelectedObject = adapter.GetRawItem(e.Position);
                SelectedObjectChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public IEnumerable ItemsSource { get => adapter.ItemsSource; set => adapter.ItemsSource = value; }

        public string PartialText { get; set; }

        public object SelectedObject { get; set; }

        public event EventHandler PartialTextChanged;

        public event EventHandler SelectedObjectChanged;
    }

    /// <summary>
    /// An image from a file path or URL; nothing is drawn, the view keeps what it shows. An http(s) URL is fetched
    /// through the DownloadCache plugin: the view then shows the fetched file.
    /// </summary>
    public class MvxImageView : ImageView
    {
        string imageUrl;

        public MvxImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string ImageUrl
        {
            get => imageUrl;
            set
            {
                imageUrl = value;
                var http = value != null && (value.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || value.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
                Source = http ? null : value;
                Fetch = http ? "loading" : null;
                if (http)
                    MvvmCross.Platform.Mvx.Resolve<MvvmCross.Plugins.DownloadCache.IMvxFileDownloadCache>().RequestLocalFilePath(value,
                        path => Post(() => Fetched(value, path)), error => Post(() => Fetched(value, null)));
            }
        }

        /// <summary>For an http(s) URL: loading, loaded or missing (the fetch failed).</summary>
        public string Fetch { get; private set; }

        void Fetched(string url, string path)
        {
            if (url != imageUrl)
                return;
            Source = path;
            Fetch = path != null ? "loaded" : "missing";
        }
    }
}
