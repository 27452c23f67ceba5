using System;
using System.Runtime.Serialization;
using Csla;
using OblaVo.Observer;

namespace OblaVo.ActiveObjects
{
    /// <summary>
    /// A read-only business object that others can observe, that observes what its Register
    /// attributes name, and that subscribes to the channels of its Subscribe attributes.
    /// </summary>
    [Serializable]
    public abstract class ActiveReadOnlyBase<T> : ReadOnlyBase<T>, IObservable, IObserver, IPublisher, ISubscriber, IDisposable
        where T : ActiveReadOnlyBase<T>
    {
        /// <summary>
        /// Not undoable, so n-level undo leaves observers and channel state alone.
        /// </summary>
        [NotUndoable]
        private EventsManager mEventsManager = new EventsManager();
        [NotUndoable]
        private bool mDisposed;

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
            // Observers receive this object as the sender.
            mEventsManager.Notify(this, e);
        }

        #endregion

        #region IObserver

        /// <summary>
        /// A read-only object only hands the event to OnNotification; it passes nothing on.
        /// </summary>
        public void Notification(IObservable sender, ObserverEventArgs e)
        {
            OnNotification(sender, e);
        }

        protected virtual void OnNotification(IObservable sender, ObserverEventArgs e)
        {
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
            // Passes null as the second argument, where the editable list passes itself.
            mEventsManager.RegisterAndSubscribe(this, null);
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // After deserialization, registrations and channel subscriptions are rebuilt for the
            // new copy.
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
        /// Leaves the channels, stops observing and drops the observers. Later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path does no work and only marks the object disposed.
            if (!mDisposed && disposing)
                mEventsManager.Dispose(this, null);
            mDisposed = true;
        }

        #endregion
    }
}
