using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Observer
{
    /// <summary>
    /// Implements a simple publish/subscribe pattern using textual channels.
    ///     This allows anything that implements IPublisher to place it's implementation on a text channel.
    ///     When publisher produces an event, a ChannelEvent is sent to all subscribers to the publisher's channel
    /// </summary>
    public class EventChannels
    {
        /// <summary>
        /// Dictionary of channels. 
        /// Each channel contains a list of subscribers
        /// </summary>
        private static Hashtable mChannels = new Hashtable();

        /// <summary>
        /// List of subscribers subscribing to all channels
        /// </summary>
        private static List<WeakReference> mAllChannelSubscribers = new List<WeakReference>();

        /// <summary>
        /// Encapsulates event information passed on when notifying subscribers
        /// </summary>
        public class ChannelEventArgs
        {
            /// <summary>
            /// Constructs ChannelEventArgs
            /// </summary>
            /// <param name="channel">Channel</param>
            /// <param name="evt">ChannelEvent</param>
            public ChannelEventArgs(String channel, ChannelEvent evt)
            {
                mEvt = evt;
                mChannel = channel;
            }

            /// <summary>
            /// The event
            /// </summary>
            public ChannelEvent Event
            {
                get { return mEvt; }
            }

            /// <summary>
            /// The event channel
            /// </summary>
            public String Channel
            {
                get { return mChannel; }
            }

            /// <summary>
            /// Both fields are set only in the constructor, so the args never change once created.
            /// </summary>
            private ChannelEvent mEvt;
            private String mChannel;
        }

        #region Private methods

        /// <summary>
        /// Checks if the subscriber exist
        /// </summary>
        /// <param name="subscriber">Subscriber to check fo</param>
        /// <param name="subscriberList">List of subscribers</param>
        /// <returns>The weak reference item or NULL if not found</returns>
        private static WeakReference SubscriberEntry(ISubscriber subscriber, ArrayList subscriberList)
        {
            foreach (WeakReference wr in subscriberList)
            {
                // Matching uses Object.Equals, so a subscriber that overrides Equals is matched by
                // value, not only by reference.
                if ((wr.IsAlive) && (Object.Equals(wr.Target, subscriber)))
                    return wr;
            }
            return null;
        }

        /// <summary>
        /// Besides the given channel list, this also prunes the shared all-channel list. That list
        /// is therefore only pruned when an event is published to a channel that has entries.
        /// </summary>
        private static void CleanSubscribersList(ArrayList subscriberList)
        {
            // clean any references that have been collected
            for (int i = subscriberList.Count - 1; i > -1; i--)
            {
                // Every entry is a WeakReference, because only Register adds to these lists.
                WeakReference wr = (subscriberList[i] as WeakReference);
                if ((!wr.IsAlive) || (wr.Target == null))
                    subscriberList.RemoveAt(i);
            }

            // clean any references that have been collected
            for (int i = mAllChannelSubscribers.Count - 1; i > -1; i--)
            {
                WeakReference wr = mAllChannelSubscribers[i];
                if ((!wr.IsAlive) || (wr.Target == null))
                    mAllChannelSubscribers.RemoveAt(i);
            }
        }
        #endregion


        #region Static public methods
        /// <summary>
        /// Register a channel subscriber
        /// </summary>
        /// <param name="channel">Channel for which you wish to receive events</param>
        /// <param name="subscriber">The subscriber listening for the events</param>
        static public void Register(String channel, ISubscriber subscriber)
        {
            // create a new channel is a non existing one is specified
            ArrayList channelSubs;
            // A channel is created on first registration. UnRegister and UnRegisterAll remove it
            // again once its last subscriber is gone.
            if (!mChannels.ContainsKey(channel))
            {
                channelSubs = new ArrayList();
                mChannels.Add(channel, channelSubs);
            }
            // get the channel
            channelSubs = mChannels[channel] as ArrayList;

            // lock the channel while we check if there are any entries. we don't want to permit double entries.
            lock (channelSubs.SyncRoot)
            {
                // A subscriber is stored at most once per channel. A second Register for the same
                // channel is ignored, so it still gets one notification per event.
                if (SubscriberEntry(subscriber, channelSubs) == null)
                    channelSubs.Add(new WeakReference(subscriber));
            }
        }

        /// <summary>
        /// Register a subscriber that will receive events from all channels
        /// </summary>
        /// <param name="subscriber">The subscriber listening for the events</param>
        static public void RegisterForAllChannels(ISubscriber subscriber)
        {
            // No duplicate check is made here. Registering twice means two notifications per
            // event, and UnregisterFromAllChannels must then be called twice.
            mAllChannelSubscribers.Add(new WeakReference(subscriber));
        }

        /// <summary>
        /// Removes a subscriber that receives events from all channels
        /// </summary>
        /// <param name="subscriber">The subscriber listening for the events</param>
        static public void UnregisterFromAllChannels(ISubscriber subscriber)
        {
            // Walking backwards keeps the remaining indices valid when an entry is removed.
            for (int i = mAllChannelSubscribers.Count - 1; i > -1; i--)
            {
                if (Object.Equals(mAllChannelSubscribers[i].Target, subscriber))
                {
                    mAllChannelSubscribers.RemoveAt(i);
                    // Only the last matching entry is removed, even if the subscriber was added
                    // more than once.
                    break;
                }
            }
        }

        /// <summary>
        /// Removes the subscriber from channel
        /// </summary>
        /// <param name="channel">Channel to which the subscriber subscribed</param>
        /// <param name="subscriber">The subscriber that subscribed to the channel</param>
        static public void UnRegister(String channel, ISubscriber subscriber)
        {
            // if the channel exists..
            if (mChannels.ContainsKey(channel))
            {
                // get the subscribers
                ArrayList channelSubs = mChannels[channel] as ArrayList;
                // The empty-channel check runs under the lock so that the decision to drop the
                // channel sees the list after this removal.
                lock (channelSubs.SyncRoot)
                {
                    // remove the subscriber
                    WeakReference subEntry = SubscriberEntry(subscriber, channelSubs);
                    // A subscriber that was never registered, or has been collected, leaves the
                    // list unchanged. The channel can still be removed below if the list is empty.
                    if (subEntry != null)
                        channelSubs.Remove(subEntry);

                    // if there are no subscribers left, remove the entire channel
                    if (channelSubs.Count == 0)
                        mChannels.Remove(channel);
                }
            }
        }

        /// <summary>
        /// Unregister this subscriber from all channels
        /// </summary>
        /// <param name="subscriber">Subscriber to remove from all channels</param>
        static public void UnRegisterAll(ISubscriber subscriber)
        {
            // for each channel..
            ArrayList channelKeys = new ArrayList(mChannels.Keys);
            // The keys are copied first because channels are removed from mChannels inside the
            // loop. Enumerating the Hashtable directly would fail after the first removal.
            for (int i = channelKeys.Count - 1; i > -1; i--)
            {
                // get the subscribers
                ArrayList channelSubs = mChannels[channelKeys[i]] as ArrayList;
                lock (channelSubs.SyncRoot)
                {
                    // remove the subscriber
                    WeakReference subEntry = SubscriberEntry(subscriber, channelSubs);
                    // A subscriber has at most one entry per channel, so one removal per channel
                    // is enough.
                    if (subEntry != null)
                        channelSubs.Remove(subEntry);

                    // if there are no subscribers left, remove the entire channel
                    if (channelSubs.Count == 0)
                        mChannels.Remove(channelKeys[i]);
                }
            }
        }

        /// <summary>
        /// Send out a notification to all subscribers that subscribe to a channel
        /// </summary>
        /// <param name="channel">Channel</param>
        /// <param name="evt">Event published</param>
        static public void NotifySubscribers(String channel, ChannelEvent evt)
        {
            // Wraps the event for the single-argument overload. This path never goes through
            // mAsyncOp.
            ChannelEventArgs args = new ChannelEventArgs(channel, evt);
            NotifySubscribers(args);
        }

        /// <summary>
        /// Notifies all the subscribers of an event
        /// </summary>
        /// <param name="args">ChannelEventArgs arguments</param>
        static public void NotifySubscribers(object args)
        {
            // args must be a ChannelEventArgs. Any other type throws here, outside the try block,
            // and the exception reaches the caller.
            ChannelEventArgs chargs = (ChannelEventArgs)(args);
            ChannelEvent evt = chargs.Event;
            String channel = chargs.Channel;

            // An exception thrown by a subscriber is swallowed and does not stop delivery to the
            // others, so every subscriber in both lists is called.
            try
            {
                // if the channel exists..
                if (mChannels.ContainsKey(channel))
                {
                    // get the subscribers
                    ArrayList channelSubs = mChannels[channel] as ArrayList;

                    // lock the channel
                    lock (channelSubs.SyncRoot)
                    {
                        // clean any references that have been collected
                        CleanSubscribersList(channelSubs);

                        // copy to an array so we don't have to worry about modifications while we iterate
                        object[] arItems = channelSubs.ToArray();
                        // Iterating over the snapshot lets a subscriber call Register or
                        // UnRegister for this channel from inside its callback. Monitor locks are
                        // re-entrant on the same thread, so that call does not block.
                        foreach (WeakReference wr in arItems)
                        {
                            // Entries whose target has been collected since the clean-up are
                            // skipped rather than called.
                            if (wr.Target != null)
                            {
                                try
                                {
                                    (wr.Target as ISubscriber).ChannelNotification(evt);
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }

                // copy to an array so we don't have to worry about modifications while we iterate
                WeakReference[] arSubItems = mAllChannelSubscribers.ToArray();
                // All-channel subscribers are notified after the channel's own subscribers. They
                // get every event, even when the channel has no entry in mChannels.
                foreach (WeakReference wr in arSubItems)
                {
                    if (wr.Target != null)
                    {
                        try
                        {
                            (wr.Target as ISubscriber).ChannelNotification(evt);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Publishes an event to channel
        /// </summary>
        /// <param name="publisher">Publisher of the event</param>
        /// <param name="channel">Channel to publish to</param>
        /// <param name="name">Name of the event</param>
        /// <param name="val">Value of the event</param>
        static public void Publish(IPublisher publisher, String channel, String name, Object val)
        {
            // The channel is taken back from the event so that the routing channel and evt.Channel
            // always agree.
            ChannelEvent evt = new ChannelEvent(publisher, channel, name, val);

            SafeNotifySubscribers(new ChannelEventArgs(evt.Channel, evt));
        }

        /// <summary>
        /// Publishes an event to channel
        /// </summary>
        /// <param name="evt">ChannelEvent to publish</param>
        static public void Publish(ChannelEvent evt)
        {
            // Routing uses evt.Channel. An event built with a null channel would fail on the
            // Hashtable lookup, and that exception is swallowed.
            SafeNotifySubscribers(new ChannelEventArgs(evt.Channel, evt));
        }

        /// <summary>
        /// The AsyncOperation whose synchronization context receives the notifications when set.
        /// </summary>
        static public AsyncOperation mAsyncOp;

        static void SafeNotifySubscribers(ChannelEventArgs args)
        {
            // With mAsyncOp left null, subscribers run synchronously on the publishing thread.
            if (mAsyncOp != null)
            {
                // Send blocks until the context has run the callback, so Publish returns only
                // after every subscriber has been notified, here on the context's thread.
                // NotifySubscribers takes object so that it matches the SendOrPostCallback
                // signature.
                mAsyncOp.SynchronizationContext.Send(new System.Threading.SendOrPostCallback(NotifySubscribers), args);
            }
            else
            {
                NotifySubscribers(args);
            }
        }
        #endregion
    }

    /// <summary>
    /// Base class for all events. It contains the source of the event (observable)
    /// </summary>
    [Serializable]
    public abstract class EventBase
    {
        /// <summary>
        /// Constructs the event with the provided source (observable)
        /// </summary>
        /// <param name="source">Source</param>
        public EventBase(Object source)
        {
            // Source is stored as given. ChannelEvent passes its IPublisher here and SimpleEvent
            // passes its IObservable.
            mSource = source;
        }

        /// <summary>
        /// Event source
        /// </summary>
        public Object Source
        {
            get { return mSource; }
        }

        /// <summary>
        /// The field keeps the value assigned in the constructor, including null.
        /// </summary>
        private Object mSource = null;
    }

    /// <summary>
    /// Basic event that has a textual name and variable
    /// </summary>
    [Serializable]
    public class SimpleEvent : EventBase
    {
        /// <summary>
        /// Constructs the event with IObservable source, name and value
        /// </summary>
        /// <param name="source">Source of the event</param>
        /// <param name="name">Name of the event</param>
        /// <param name="val">Value of the event</param>
        public SimpleEvent(IObservable source, string name, object val)
            : base(source)
        {
            // Name and value are stored as given, with no check for null.
            mName = name;
            mValue = val;
        }

        /// <summary>
        /// Event name
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Event value
        /// </summary>
        public object Value
        {
            get { return mValue; }
        }
        string mName;
        object mValue;
    }

    /// <summary>
    /// Represents a channel event. It derives from a basic event with additional publisher information.
    /// </summary>
    [Serializable]
    public class ChannelEvent : EventBase
    {
        /// <summary>
        /// Constructs a channel event
        /// </summary>
        /// <param name="source">Source</param>
        /// <param name="channel">Event channel</param>
        /// <param name="name">Name of event</param>
        /// <param name="val">Value of event</param>
        public ChannelEvent(IPublisher source, String channel, String name, object val)
            : base(source)
        {
            mName = name;
            mValue = val;
            mChannel = channel;
        }

        /// <summary>
        /// Event Channel
        /// </summary>
        public String Channel
        {
            get { return mChannel; }
        }

        /// <summary>
        /// Event name
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Event value
        /// </summary>
        public object Value
        {
            get { return mValue; }
        }

        /// <summary>
        /// These defaults are always overwritten by the constructor, so a null name or channel
        /// passed in stays null.
        /// </summary>
        string mName = String.Empty;
        object mValue;
        string mChannel = String.Empty;
    }

    /// <summary>
    /// An event source that provides notifications to observers
    /// </summary>
    public interface IObservable
    {
        /// <summary>
        /// Register the observer to get notifications when events are fired
        /// </summary>
        /// <param name="observer">Observer</param>
        void Register(IObserver observer);

        /// <summary>
        /// Unregister the observer from continuing to receive notifications
        /// </summary>
        /// <param name="observer">Observer</param>
        void Unregister(IObserver observer);
    }

    /// <summary>
    /// Implement this interface for objects you wish to subscribe to for posted events
    /// </summary>
    public interface IObserver
    {
        /// <summary>
        /// Observable will call this method on notifying observers
        /// </summary>
        /// <param name="evt">Event fired</param>
        void Notification(EventBase evt);
    }

    /// <summary>
    /// Describes the channel subscriber object.
    /// </summary>
    public interface ISubscriber
    {
        /// <summary>
        /// Call back method used for notifications of published events
        /// </summary>
        /// <param name="evt">Event</param>
        void ChannelNotification(ChannelEvent evt);
    }

    /// <summary>
    /// Marks an object that publishes ChannelEvents to channels; it is the Source of those events.
    /// </summary>
    public interface IPublisher
    {
    }
}
