using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace OblaVo.Observer
{
    ///<summary>
    ///This class shares logic to provide an interface
    ///between publishers and subscribers.
    ///</summary>
    public class EventChannels{
        ///<summary>
        ///Contains all the channels registered with
        ///this instance of <see cref="EventChannels">EventChannels</see>.
        ///</summary>
        protected static HybridDictionary mChannels;
        ///<summary>
        ///AsyncOperation whose synchronization context is used to marshal publishing, when set.
        ///</summary>
        public static AsyncOperation mAsyncOp;


        /// <summary>
        /// Immutable carrier so the publish request can travel through SendOrPostCallback, which
        /// takes a single object argument.
        /// </summary>
        private class PublishEventArgs{
            private string mChannelName;
            private IPublisher mPublisher;
            private ObserverEventArgs mEventArgs;

            public string ChannelName{
                get { return mChannelName; }
            }
            public IPublisher Publisher{
                get { return mPublisher; }
            }
            public ObserverEventArgs EventArgs{
                get { return mEventArgs; }
            }
            public PublishEventArgs(string channelName, IPublisher publisher, ObserverEventArgs e){
                mChannelName = channelName;
                mPublisher = publisher;
                mEventArgs = e;
            }
        }


        ///<summary>
        ///Returns the static list of channels. The static mChannels HybridDictionary
        ///is lazily instantiated and returned to the caller.
        ///</summary>
        ///<returns>A HybridDictionary that contains EventChannels and is a static field of this class.</returns>
        internal static HybridDictionary GetChannels(){
            // The lazy creation is not locked, so two threads on a first call can each build a
            // dictionary; the lock-holding callers keep that from mattering only when they are the
            // first.
            if(mChannels == null){
                mChannels = new HybridDictionary();
            }
            return mChannels;
        }


        ///<summary>
        ///Registers a channel with EventChannels. This is equivalent to registering for "all" events in the channel.
        ///If a WeakEventManager for this channel does not exist, it is created.
        ///</summary>
        ///<param name="channelName">Name of the channel subscribing to.</param>
        ///<param name="subscriber">ISubscriber that distributes publisher events internally within the subscriber.</param>
        public static void Subscribe(string channelName, ISubscriber subscriber){
            // The all-events key is an ordinary event name here, so it shares one WeakEventManager
            // with named subscriptions on the same channel.
            Subscribe(channelName, subscriber, Constants.CAllEvents);
        }
        ///<summary>
        ///Registers a channel with EventChannels.
        ///If a WeakEventManager for this channel does not exist, it is created.
        ///</summary>
        ///<param name="channelName">Name of the channel subscribing to.</param>
        ///<param name="eventNames">List of event names to be notified about.</param>
        ///<param name="subscriber">ISubscriber that distributes publisher events internally within the subscriber.</param>
        public static void Subscribe(string channelName, ISubscriber subscriber, params string[] eventNames){
            lock(EventLock.Lock){
                HybridDictionary channels = GetChannels();
                // A HybridDictionary indexer returns null for a missing key rather than throwing,
                // which is what the null check relies on.
                WeakEventManager wem = (WeakEventManager)(channels[channelName]);
                if(wem == null){
                    wem = new WeakEventManager();
                    channels.Add(channelName, wem);
                }
                // The delegate is built fresh on each call; only its target and method name are
                // kept weakly, so this call adds no strong reference to the subscriber.
                wem.Add(new ChannelNotificationHandler(subscriber.ChannelNotification), eventNames);
            }
        }
        ///<summary>
        ///Unregisters the ISubscriber from the channel and list of events.
        ///If no other delegates are registered with this channel, unsubscribing
        ///removes this channel from the EventChannels.
        ///</summary>
        ///<param name="channelName">Name of the channel to unregister from.</param>
        ///<param name="eventNames">List of event names to unregister from.</param>
        ///<param name="subscriber">ISubscriber to unregister.</param>
        public static void Unsubscribe(string channelName, ISubscriber subscriber, params string[] eventNames){
            lock(EventLock.Lock){
                HybridDictionary channels = GetChannels();
                WeakEventManager wem = (WeakEventManager)(channels[channelName]);
                if(wem != null){
                    // Removal matches by target and method name, so a newly built delegate finds
                    // the one made at Subscribe.
                    wem.Remove(new ChannelNotificationHandler(subscriber.ChannelNotification), eventNames);
            		// The channel is dropped as soon as its manager holds no event keys, so a
            		// later Subscribe creates a new manager.
            		if(wem.Count == 0) channels.Remove(channelName);
                }
            }
        }
        ///<summary>
        ///Unregisters the ISubscriber from all events in a channel.
        ///If no other delegates are registered with this channel, unsubscribing
        ///removes this channel from the EventChannels.
        ///</summary>
        ///<param name="channelName">Name of the channel to unregister from.</param>
        ///<param name="subscriber">ISubscriber to unregister.</param>
        public static void Unsubscribe(string channelName, ISubscriber subscriber){
            lock(EventLock.Lock){
                HybridDictionary channels = GetChannels();
                WeakEventManager wem = (WeakEventManager)(channels[channelName]);
                if(wem != null){
                    // With no names this removes the subscriber from every event key, not only the
                    // all-events key.
                    wem.Remove(new ChannelNotificationHandler(subscriber.ChannelNotification));
            		if(wem.Count == 0) channels.Remove(channelName);
                }
            }
        }


        ///<summary>
        ///Publishes an event to a named channel. All the registered subscribers
        ///for this channel are notified.
        ///</summary>
        ///<param name="channelName">Channel to publish to.</param>
        ///<param name="publisher">Object publishing the event.</param>
        ///<param name="eventName">Name of the event.</param>
        public static void Publish(string channelName, IPublisher publisher, string eventName){
            Publish(channelName, publisher, new ObserverEventArgs(eventName));
        }
        ///<summary>
        ///Publishes an event to a named channel. All the registered subscribers
        ///for this channel are notified.
        ///</summary>
        ///<param name="channelName">Channel to publish to.</param>
        ///<param name="publisher">Object publishing the event.</param>
        ///<param name="eventName">Name of the event.</param>
        ///<param name="eventValue">Value of the event.</param>
        public static void Publish(string channelName, IPublisher publisher, string eventName, object eventValue){
            Publish(channelName, publisher, new ObserverEventArgs(eventName, eventValue));
        }
        ///<summary>
        ///Publishes an event to a named channel. All the registered subscribers
        ///for this channel are notified.
        ///</summary>
        ///<param name="channelName">Channel to publish to.</param>
        ///<param name="publisher">Object publishing the event.</param>
        ///<param name="e">ObserverEventArgs.</param>
        public static void Publish(string channelName, IPublisher publisher, ObserverEventArgs e){
            AsyncOperation asyncOp = mAsyncOp;
            {
                //if mAsyncOp is a valid object, marshal the 
                //publishing notification across the async operation's
                //synchronization context. Otherwise publish the
                //coming notification normally.
                if(asyncOp != null) { 
                    // Send blocks until the callback completes on the context's thread; the lock
                    // is taken on that thread, not held here while waiting.
                    asyncOp.SynchronizationContext.Send(new SendOrPostCallback(Publish),
                        new PublishEventArgs(channelName, publisher, e));
                } else{
                    // Without an AsyncOperation, subscribers run on the publishing thread inside
                    // the lock.
                    Publish(new PublishEventArgs(channelName, publisher, e));        
                }
            }
        }
        ///<summary>
        ///Publishes the event using an object of EventChannels.PublishEventArgs.
        ///</summary>
        ///<param name="publishArgs">PublishEventArgs instance describing the event.</param>
        private static void Publish(object publishArgs){
            // Only PublishEventArgs reaches this method, so the cast is not checked for null.
            PublishEventArgs pea = publishArgs as PublishEventArgs;
            string channelName = pea.ChannelName;
            IPublisher publisher = pea.Publisher;
            ObserverEventArgs e = pea.EventArgs;

            lock(EventLock.Lock){
                HybridDictionary channels = GetChannels();
                WeakEventManager wem = (WeakEventManager)(channels[channelName]);
                if(wem != null){
                    // The argument order must match ChannelNotificationHandler, because the target
                    // method is found by name through reflection and called with these values.
                    wem.Invoke(e.Name, new object[] { publisher, channelName, e });
                }
            }
        }


        ///<summary>
        ///This completes the cleanup of MulticastDelegates. Since WeakDelegate
        ///keeps a WeakReference around by design, periodically this function is
        ///needed to completely remove the channel from this instance of EventChannels.
        ///</summary>
        internal static void RemoveObsoleteChannels(){
            // This runs from the background worker and takes EventLock.
            lock(EventLock.Lock){
            HybridDictionary channels = GetChannels();
            string[] channelKeys = new string[channels.Keys.Count];
            // The keys are copied first so entries can be removed from the dictionary while
            // looping.
            channels.Keys.CopyTo(channelKeys, 0);
            //go through the channels list backwards in order to remove obsolete members.
            for(int i = channelKeys.GetLength(0) - 1; i > -1; i--){
                string channelKey = channelKeys[i];
                WeakEventManager wem = (WeakEventManager)(channels[channelKey]);
                if(wem != null && wem.Count == 0){
                    channels.Remove(channelKey);
                }
            }
            }
        }


        ///<summary>
        ///This utility method determines if a particular subscriber is
        ///a part of a particular channel.
        ///</summary>
        ///<param name="channelName">Name of the channel.</param>
        ///<param name="subscriber">The subscriber to search for.</param>
        ///<returns>True if the subscriber is part of the channel, False otherwise.</returns>
        public static bool ContainsSubscriber(string channelName, ISafeSubscriber subscriber){
            // Only a subscriber that registered for all events is found here; event-specific
            // registrations are not searched.
            return ContainsSubscriber(channelName, subscriber, Constants.CAllEvents);
        }
        ///<summary>
        ///This utility method determines if a particular subscriber is
        ///a part of a particular channel for a particular event.
        ///</summary>
        ///<param name="channelName">Name of the channel.</param>
        ///<param name="eventName">Name of the event.</param>
        ///<param name="subscriber">The subscriber to search for.</param>
        ///<returns>True if the subscriber is subscribed to this channel
        ///and event, False otherwise.</returns>
        public static bool ContainsSubscriber(string channelName, ISafeSubscriber subscriber, string eventName){
            HybridDictionary channels = GetChannels();
            WeakEventManager wem = (WeakEventManager)(channels[channelName]);
            // A channel with no manager is reported as having no subscriber.
            return wem == null ? false : wem.Contains(subscriber, eventName);
        }


        ///<summary>
        ///Gets the number of subscribers (references) for the channel.
        ///</summary>
        ///<param name="channelName">Name of the channel to do the reference count
        ///on.</param>
        ///<returns>Number of subscribers.</returns>
        public static int GetSubscriberCount(string channelName){
            return GetSubscriberCount(channelName, Constants.CAllEvents);
        }
        ///<summary>
        ///Gets the number of subscribers (references) for the channel and event.
        ///</summary>
        ///<param name="channelName">Name of the channel to do the reference count
        ///on.</param>
        ///<param name="eventName">Name of the event to do the reference count
        ///on.</param>
        ///<returns>Number of subscribers.</returns>
        public static int GetSubscriberCount(string channelName, string eventName){
            HybridDictionary channels = GetChannels();
            WeakEventManager wem = (WeakEventManager)(channels[channelName]);
            if(wem != null){
                // Only live targets are counted, so a subscriber that was collected but not yet
                // removed does not add to the total.
                return wem.GetReferenceCount(eventName);
            }
            return 0;
        }


        ///<summary>
        ///Clears all channels from this instance of EventChannels.
        ///</summary>
        /*	Although not entirely necessary, it's a good idea to clear your
            channels after all republishing and subscribing is complete,
            as well as any other application level cleanup before closing.
        */
        public static void ClearChannels(){
            // The managers are dropped but not cleared, and they stay in the collector's list
            // until they are themselves collected.
            GetChannels().Clear();
        }
    }
}
