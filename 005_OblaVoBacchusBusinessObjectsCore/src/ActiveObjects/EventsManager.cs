using System;
using System.Collections;
using System.Configuration;
using System.Reflection;
using OblaVo.Observer;

namespace OblaVo.ActiveObjects
{
    /// <summary>
    /// The observers, channels and channel events of one active object.
    /// Observers are held weakly by 033's WeakEventManager and are not serialized. The channel names
    /// and the events published on the application server are serialized with the object, so that
    /// the copy deserialized on the client subscribes to those channels and publishes those events.
    /// </summary>
    [Serializable]
    internal class EventsManager
    {
        [NonSerialized]
        private WeakEventManager mObservers;
        private ArrayList mChannels = new ArrayList();
        private ArrayList mChannelEvents = new ArrayList();

        [Serializable]
        private class ChannelEvent
        {
            public string Channel;
            public string Name;
            public object Value;
        }

        /// <summary>
        /// Same test as the session and the observer's collector: the Location setting is "server".
        /// </summary>
        private static bool OnServer
        {
            get
            {
                string location = ConfigurationManager.AppSettings["Location"];
                return location != null && location.ToLower() == "server";
            }
        }

        #region Observers

        public void Register(IObserver observer, string[] eventNames)
        {
            if (mObservers == null)
                mObservers = new WeakEventManager();
            mObservers.Add(new ObserverNotificationHandler(observer.Notification), eventNames);
        }

        public void Unregister(IObserver observer, string[] eventNames)
        {
            if (mObservers != null)
                mObservers.Remove(new ObserverNotificationHandler(observer.Notification), eventNames);
        }

        public bool ContainsObserver(IObserver observer, string eventName)
        {
            return mObservers != null && mObservers.Contains(observer, eventName);
        }

        public bool HasObservers
        {
            get { return mObservers != null && mObservers.Count > 0; }
        }

        public void Notify(IObservable sender, ObserverEventArgs e)
        {
            if (mObservers != null)
                mObservers.Invoke(e.Name, new object[] { sender, e });
        }

        #endregion

        #region Channels

        public ArrayList Channels
        {
            get { return mChannels; }
        }

        public void SafeSubscribe(ISubscriber subscriber, string channel)
        {
            if (!mChannels.Contains(channel))
            {
                mChannels.Add(channel);
                if (!OnServer)
                    EventChannels.Subscribe(channel, subscriber);
            }
        }

        public void SafePublish(IPublisher publisher, string channel, string name, object value)
        {
            if (OnServer)
            {
                ChannelEvent evt = new ChannelEvent();
                evt.Channel = channel;
                evt.Name = name;
                evt.Value = value;
                mChannelEvents.Add(evt);
            }
            else
                EventChannels.Publish(channel, publisher, name, value);
        }

        /// <summary>
        /// On the client, a deserialized object (one back from the server, or a clone) subscribes to
        /// its channels and publishes what the server published for it.
        /// </summary>
        public void Deserialized(object owner)
        {
            if (OnServer)
                return;
            foreach (string channel in mChannels)
                EventChannels.Subscribe(channel, (ISubscriber)owner);
            try
            {
                foreach (ChannelEvent evt in mChannelEvents)
                    EventChannels.Publish(evt.Channel, (IPublisher)owner, evt.Name, evt.Value);
            }
            finally
            {
                mChannelEvents.Clear();
            }
        }

        #endregion

        #region Register attributes

        /// <summary>
        /// Registers the owner with what its Register/RegisterNotify attributes name (the values of
        /// the marked fields and, for a marked list class, the given items) and subscribes it to the
        /// channels of its Subscribe attributes.
        /// </summary>
        public void RegisterAndSubscribe(IObserver owner, IEnumerable items)
        {
            RegisterToObjects(owner, items, true);
            foreach (SubscribeAttribute attribute in owner.GetType().GetCustomAttributes(typeof(SubscribeAttribute), true))
            {
                foreach (string channel in attribute.Channels)
                    SafeSubscribe((ISubscriber)owner, channel);
            }
        }

        /// <summary>
        /// Leaves every channel, stops observing what the attributes name and drops all observers.
        /// </summary>
        public void Dispose(IObserver owner, IEnumerable items)
        {
            if (!OnServer)
            {
                foreach (string channel in mChannels)
                    EventChannels.Unsubscribe(channel, (ISubscriber)owner);
            }
            mChannels.Clear();
            RegisterToObjects(owner, items, false);
            if (mObservers != null)
                mObservers.Clear();
        }

        private static void RegisterToObjects(IObserver owner, IEnumerable items, bool register)
        {
            RegisterAttribute itemsAttribute = ItemsAttribute(owner);
            if (items != null && itemsAttribute != null)
            {
                foreach (object item in items)
                    Link(owner, item, itemsAttribute, register);
            }
            for (Type type = owner.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    foreach (RegisterAttribute attribute in field.GetCustomAttributes(typeof(RegisterAttribute), false))
                        Link(owner, field.GetValue(owner), attribute, register);
                }
            }
        }

        /// <summary>
        /// Disposes the values of the owner's Register/RegisterNotify fields.
        /// </summary>
        public static void DisposeFields(object owner)
        {
            for (Type type = owner.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsDefined(typeof(RegisterAttribute), false))
                        continue;
                    IDisposable child = field.GetValue(owner) as IDisposable;
                    if (child != null && !ReferenceEquals(child, owner))
                        child.Dispose();
                }
            }
        }

        /// <summary>
        /// The Register or RegisterNotify attribute of a list class, which applies to its items.
        /// </summary>
        public static RegisterAttribute ItemsAttribute(object owner)
        {
            object[] attributes = owner.GetType().GetCustomAttributes(typeof(RegisterAttribute), true);
            return attributes.Length > 0 ? (RegisterAttribute)attributes[0] : null;
        }

        public static void Link(IObserver owner, object child, RegisterAttribute attribute, bool register)
        {
            IObservable observable = child as IObservable;
            if (observable == null || ReferenceEquals(observable, owner))
                return;
            if (register)
                observable.Register(owner, attribute.EventName);
            else
                observable.Unregister(owner);
        }

        /// <summary>
        /// True when the sender is held in a field of the owner marked RegisterNotify.
        /// </summary>
        public static bool NotifiesFromField(object owner, object sender)
        {
            for (Type type = owner.GetType(); type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(RegisterNotifyAttribute), false) && ReferenceEquals(field.GetValue(owner), sender))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the sender is an item of the owner list and the list class is marked RegisterNotify.
        /// </summary>
        public static bool NotifiesFromItem(object owner, IEnumerable items, object sender)
        {
            if (!owner.GetType().IsDefined(typeof(RegisterNotifyAttribute), true))
                return false;
            foreach (object item in items)
            {
                if (ReferenceEquals(item, sender))
                    return true;
            }
            return false;
        }

        #endregion
    }
}
