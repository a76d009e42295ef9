/*
 * Publishes messages and manages subscriptions for one message type at a time.
 */
using MvvmCross.Plugins.Messenger;
using System;

namespace InstallApp.CoreNew.Services.Messenger
{
    public interface INotificationsManager
    {
        void Publish<T>(T message) where T : MvxMessage, IMessage;
        /// <summary>
        /// The object returned here is the token that UnSubscribe takes back.
        /// </summary>
        object Subscribe<T>(Action<T> handler) where T : MvxMessage, IMessage;
        void UnSubscribe<T>(object token) where T : MvxMessage, IMessage;
        void PurgeAll<T>() where T : MvxMessage, IMessage;
    }
}
