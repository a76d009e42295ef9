// Stand-in for MvvmCross (MvvmCross.Plugins.Messenger): the messenger plugin. Delivery is synchronous on the
// publishing thread, to the subscribers of the message's own type. A subscription holds its action weakly;
// the token holds it strongly, so a subscription lives as long as its token is kept.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using MvvmCross.Platform;

namespace MvvmCross.Plugins.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        private readonly Action _unsubscribe;
        private readonly object _action;

        internal MvxSubscriptionToken(Action unsubscribe, object action)
        {
            _unsubscribe = unsubscribe;
            _action = action;
        }

        public Guid Id { get; } = Guid.NewGuid();

        public void Dispose() => _unsubscribe();
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;

        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly Dictionary<Type, Dictionary<Guid, WeakReference>> _subscriptions = new Dictionary<Type, Dictionary<Guid, WeakReference>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            MvxSubscriptionToken token = null;
            token = new MvxSubscriptionToken(() => Unsubscribe<TMessage>(token), deliveryAction);
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var forType))
                    _subscriptions[typeof(TMessage)] = forType = new Dictionary<Guid, WeakReference>();
                forType[token.Id] = new WeakReference(deliveryAction);
            }
            return token;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            lock (_subscriptions)
                if (_subscriptions.TryGetValue(typeof(TMessage), out var forType))
                    forType.Remove(token.Id);
        }

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<Delegate> actions;
            lock (_subscriptions)
            {
                // A null message throws NullReferenceException here, unlike MvvmCross, which
                // throws ArgumentNullException.
                if (!_subscriptions.TryGetValue(message.GetType(), out var forType))
                    return;
                foreach (var dead in forType.Where(s => !s.Value.IsAlive).Select(s => s.Key).ToList())
                    forType.Remove(dead);
                actions = forType.Values.Select(s => s.Target as Delegate).Where(a => a != null).ToList();
            }
            foreach (var action in actions)
            {
                try
                {
                    action.DynamicInvoke(message);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    /// <summary>The plugin's loader: registers the messenger in the IoC provider.</summary>
    public class PluginLoader
    {
        public static readonly PluginLoader Instance = new PluginLoader();

        public void EnsureLoaded()
        {
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        }
    }
}
