using System;
using System.Collections;
using System.Runtime.Serialization;
using Csla;
using OblaVo.Observer;

namespace OblaVo.ActiveObjects
{
    /// <summary>
    /// A read-only list that others can observe. A list class marked Register observes its items;
    /// the list subscribes to the channels of its Subscribe attributes.
    /// </summary>
    [Serializable]
    public abstract class ActiveReadOnlyListBase<T, C> : ReadOnlyListBase<T, C>, IObservable, IObserver, IPublisher, ISubscriber, IDisposable
        where T : ActiveReadOnlyListBase<T, C>
    {
        /// <summary>
        /// Kept out of CSLA undo snapshots, so cancelling an edit never puts back an earlier set of
        /// observers.
        /// </summary>
        [NotUndoable]
        private EventsManager mEventsManager = new EventsManager();
        [NotUndoable]
        private bool mDisposed;

        #region IObservable

        public void Register(IObserver observer)
        {
            // Registering under the all-events name delivers every notification to the observer.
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
            // Only the all-events registration is checked here; use the other overload to check a
            // single event name.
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
        }

        protected virtual void OnNotification(IObservable sender, ObserverEventArgs e)
        {
        }

        #endregion

        #region Items

        protected override void InsertItem(int index, C item)
        {
            base.InsertItem(index, item);
            LinkItem(item, true);
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before the base removal, since the index no longer points at it
            // afterwards.
            C item = this[index];
            base.RemoveItem(index);
            LinkItem(item, false);
        }

        protected override void SetItem(int index, C item)
        {
            C old = this[index];
            base.SetItem(index, item);
            // The replaced item is unlinked before the new one is linked, so it stops being
            // observed.
            LinkItem(old, false);
            LinkItem(item, true);
        }

        protected override void ClearItems()
        {
            // The items are copied first because the list is empty once the base has cleared it.
            ArrayList items = new ArrayList(this);
            base.ClearItems();
            foreach (C item in items)
                LinkItem(item, false);
        }

        private void LinkItem(C item, bool register)
        {
            // A list class without the Register attribute never links its items.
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

        protected void RegisterAndSubscribe()
        {
            mEventsManager.RegisterAndSubscribe(this, this);
        }

        /// <summary>
        /// Subclasses override OnDeserializedObject without calling the base, so the list sets
        /// itself up again in its own deserialization callback.
        /// </summary>
        [OnDeserialized]
        private void OnActiveDeserialized(StreamingContext context)
        {
            // The events manager is restored first; only then does the list register and subscribe
            // again.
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
            // A second call does nothing. A call with disposing false only marks the list disposed
            // and touches neither the items nor the events manager.
            if (!mDisposed && disposing)
            {
                foreach (C item in this)
                {
                    // Items that do not implement IDisposable are skipped.
                    IDisposable disposable = item as IDisposable;
                    if (disposable != null)
                        disposable.Dispose();
                }
                mEventsManager.Dispose(this, this);
            }
            mDisposed = true;
        }

        #endregion
    }
}
