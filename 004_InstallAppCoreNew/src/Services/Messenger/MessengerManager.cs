/*
 * Wraps an MvvmCross messenger so callers can publish and subscribe to IMessage types and get back
 * an opaque token. Each token Subscribe returns is also kept in a list, so PurgeAll can
 * unsubscribe every issued token in one call. The two message classes carry only their sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Plugins.Messenger;

namespace InstallApp.CoreNew.Services.Messenger
{
    public class NotificationsManager : INotificationsManager
    {
        private readonly IMvxMessenger _messenger;
        /// <summary>
        /// Holds each token returned by Subscribe until UnSubscribe or PurgeAll removes it.
        /// </summary>
        private readonly List<MvxSubscriptionToken> _issuedTokens = new List<MvxSubscriptionToken>();

        public NotificationsManager(IMvxMessenger messenger)
        {
            _messenger = messenger;
        }

        public void Publish<T>(T message) where T : MvxMessage, IMessage
        {
            _messenger.Publish(message);
        }

        public object Subscribe<T>(Action<T> handler) where T : MvxMessage, IMessage
        {
            var token = _messenger.Subscribe(handler);
            _issuedTokens.Add(token);
            return token;
        }

        /// <summary>
        /// The token must be the object that Subscribe returned. Any other type fails the cast with
        /// InvalidCastException. It is dropped from the list only when that same instance is found
        /// there.
        /// </summary>
        public void UnSubscribe<T>(object token) where T : MvxMessage, IMessage
        {
            _messenger.Unsubscribe<T>((MvxSubscriptionToken)token);
            if (_issuedTokens.Any(t => t == token))
            {
                _issuedTokens.Remove((MvxSubscriptionToken)token);
            }
        }

        /// <summary>
        /// Passes each issued token to Unsubscribe with T, whatever message type the token was
        /// created for, then empties the list.
        /// </summary>
        public void PurgeAll<T>() where T : MvxMessage, IMessage
        {
            foreach (var token in _issuedTokens)
            {
                _messenger.Unsubscribe<T>(token);
            }
            _issuedTokens.Clear();
        }
    }

    public class ToolBundlesListUpdateMessage : MvxMessage, IMessage
    {
        public ToolBundlesListUpdateMessage(object sender) : base(sender)
        {
        }
    }
    public class PerformedActionsListUpdateMessage : MvxMessage, IMessage
    {
        public PerformedActionsListUpdateMessage(object sender) : base(sender)
        {
        }
    }
}
