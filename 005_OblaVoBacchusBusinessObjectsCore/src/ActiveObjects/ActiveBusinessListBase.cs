using System;
using System.Collections;
using System.Runtime.Serialization;
using Csla;
using OblaVo.Observer;

namespace OblaVo.ActiveObjects
{
    /// <summary>
    /// An editable list of child objects that others can observe. A list class marked Register
    /// observes its items (each item added is registered, each removed unregistered); marked
    /// RegisterNotify it also passes the IsDirty and IsValid of its items on as its own.
    /// </summary>
    [Serializable]
    public abstract class ActiveBusinessListBase<T, C> : BusinessListBase<T, C>, IObservable, IObserver, IPublisher, ISubscriber, IDisposable
        where T : ActiveBusinessListBase<T, C>
        where C : Csla.Core.BusinessBase
    {
        /// <summary>
        /// Not undoable, so n-level undo neither snapshots nor restores observers or channel state.
        /// </summary>
        [NotUndoable]
        private EventsManager mEventsManager = new EventsManager();
        [NotUndoable]
        private bool mDisposed;
        /// <summary>
        /// Set once the list has been attached to its parent after a deferred load.
        /// </summary>
        protected bool mLazyLoaded;
        /// <summary>Set by a list that joins no channels of its own (DataFieldList).</summary>
        protected bool mDisableAutoSubscribe;

        #region IObservable

        public void Register(IObserver observer)
        {
            // With no event names, the observer is registered for all events through CAllEvents.
            mEventsManager.Register(observer, new string[] { Constants.CAllEvents });
        }

        public void Register(IObserver observer, params string[] eventNames)
        {
            mEventsManager.Register(observer, eventNames);
        }

        public void Unregister(IObserver observer)
        {
            mEventsManager.Unregister(observer, new string[] { Constants.CAllEvents });
        }

        public void Unregister(IObserver observer, params string[] eventNames)
        {
            mEventsManager.Unregister(observer, eventNames);
        }

        public bool ContainsObserver(IObserver observer)
        {
            return mEventsManager.ContainsObserver(observer, Constants.CAllEvents);
        }

        public bool ContainsObserver(IObserver observer, string eventName)
        {
            return mEventsManager.ContainsObserver(observer, eventName);
        }

        protected void Notify(string name)
        {
            Notify(new ObserverEventArgs(name));
        }

        protected void Notify(string name, object value)
        {
            Notify(new ObserverEventArgs(name, value));
        }

        protected void Notify(ObserverEventArgs e)
        {
            mEventsManager.Notify(this, e);
        }

        #endregion

        #region IObserver

        public void Notification(IObservable sender, ObserverEventArgs e)
        {
            OnNotification(sender, e);
            // The value passed on is the list's own IsDirty or IsValid, not the item's. An item
            // turning clean leaves the list dirty while any other item is still dirty.
            if ((e.Name == "IsDirty" || e.Name == "IsValid") && EventsManager.NotifiesFromItem(this, this, sender))
                Notify(e.Name, e.Name == "IsDirty" ? IsDirty : IsValid);
        }

        protected virtual void OnNotification(IObservable sender, ObserverEventArgs e)
        {
        }

        #endregion

        #region Items

        protected override void InsertItem(int index, C item)
        {
            // The base insert runs first, so an item the base rejects is never linked.
            base.InsertItem(index, item);
            LinkItem(item, true);
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before removal, because afterwards the index points at another item
            // or past the end.
            C item = this[index];
            base.RemoveItem(index);
            LinkItem(item, false);
        }

        protected override void SetItem(int index, C item)
        {
            C old = this[index];
            base.SetItem(index, item);
            // The old item is unlinked before the new one is linked, so no observer registrations
            // from the replaced item remain.
            LinkItem(old, false);
            LinkItem(item, true);
        }

        protected override void ClearItems()
        {
            // Copied first because base.ClearItems empties the list; without the copy there would
            // be nothing left to unlink.
            ArrayList items = new ArrayList(this);
            base.ClearItems();
            foreach (C item in items)
                LinkItem(item, false);
        }

        internal void LinkItem(C item, bool register)
        {
            // Only a list class carrying a Register attribute links its items; without one,
            // linking does nothing.
            RegisterAttribute attribute = EventsManager.ItemsAttribute(this);
            if (attribute != null)
                EventsManager.Link(this, item, attribute, register);
        }

        #endregion

        #region Channels

        public void ChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            OnChannelNotification(sender, channelName, e);
        }

        protected virtual void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
        }

        protected void SafeSubscribe(string channelName)
        {
            mEventsManager.SafeSubscribe(this, channelName);
        }

        /// <summary>
        /// The channels this list is subscribed to (the live list).
        /// </summary>
        protected ArrayList GetChannelRegistrations()
        {
            // The live list is returned, not a copy, so changing it changes the subscriptions.
            return mEventsManager.Channels;
        }

        protected void RegisterAndSubscribe()
        {
            mEventsManager.RegisterAndSubscribe(this, this);
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // After deserialization, registrations and channel subscriptions are rebuilt for the
            // new copy of the list.
            mEventsManager.Deserialized(this);
            RegisterAndSubscribe();
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the items, then leaves the channels, stops observing and drops the observers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose does the work. The finalizer path and any repeat call just
            // mark the list disposed.
            if (!mDisposed && disposing)
            {
                // Items are disposed before the list leaves its channels and drops its observers.
                DisposeItems();
                mEventsManager.Dispose(this, this);
            }
            mDisposed = true;
        }

        internal virtual void DisposeItems()
        {
            // Items that are not IDisposable are skipped.
            foreach (C item in this)
            {
                IDisposable disposable = item as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }
        }

        #endregion
    }
}
