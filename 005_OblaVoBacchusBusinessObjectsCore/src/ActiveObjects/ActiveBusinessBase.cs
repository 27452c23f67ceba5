using System;
using System.Runtime.Serialization;
using Csla;
using OblaVo.Observer;

namespace OblaVo.ActiveObjects
{
    /// <summary>
    /// An editable business object that others can observe, that observes what its Register and
    /// RegisterNotify attributes name, and that publishes to and subscribes to channels.
    /// Each property change tells its observers the property name, then IsDirty and IsValid.
    /// </summary>
    [Serializable]
    public abstract class ActiveBusinessBase<T> : BusinessBase<T>, IObservable, IObserver, IPublisher, ISubscriber, IDisposable
        where T : ActiveBusinessBase<T>
    {
        [NotUndoable]
        private EventsManager mEventsManager = new EventsManager();
        [NotUndoable]
        private bool mDisposed;

        #region IObservable

        public void Register(IObserver observer)
        {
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

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (mEventsManager.HasObservers)
            {
                Notify(propertyName);
                Notify("IsDirty", IsDirty);
                Notify("IsValid", IsValid);
            }
        }

        #endregion

        #region IObserver

        /// <summary>
        /// Hands the event to OnNotification; IsDirty and IsValid from a RegisterNotify child are
        /// passed on to this object's observers with this object's own value.
        /// </summary>
        public void Notification(IObservable sender, ObserverEventArgs e)
        {
            OnNotification(sender, e);
            if ((e.Name == "IsDirty" || e.Name == "IsValid") && EventsManager.NotifiesFromField(this, sender))
                Notify(e.Name, e.Name == "IsDirty" ? IsDirty : IsValid);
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

        /// <summary>
        /// Publishes to the channel; on the application server the event travels with the object
        /// and is published when the object reaches the client.
        /// </summary>
        protected void SafePublish(string channelName, string eventName, object value)
        {
            mEventsManager.SafePublish(this, channelName, eventName, value);
        }

        protected void RegisterAndSubscribe()
        {
            mEventsManager.RegisterAndSubscribe(this, null);
            OnRegisterAndSubscribe();
        }

        protected virtual void OnRegisterAndSubscribe()
        {
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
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
        /// Disposes the children held in Register/RegisterNotify fields, then leaves the channels,
        /// stops observing and drops the observers. Later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!mDisposed && disposing)
            {
                EventsManager.DisposeFields(this);
                mEventsManager.Dispose(this, null);
            }
            mDisposed = true;
        }

        #endregion
    }
}
