/*
 * Supplies an Android Context to callers and declares an event that carries
 * ContextChangedEventArgs.
 */
using System;
using Android.Content;

namespace AndroidPhoneSpecifics.PhoneMisc
{
    public interface IContextProvider
    {
        Context Context { get; }

        event EventHandler<ContextChangedEventArgs> ContextChanged;
    }
}
