using System;
using System.Collections;
using System.Collections.Specialized;

namespace OblaVo.Observer
{
    ///<summary>
    ///Handles Multicasting of the channel notifications. Keys to the
    ///multicast delegates are the event names. A "List of " multicast delegates
    ///is maintained here with event names being the keys.
    ///</summary>
    [Serializable]
    public class WeakEventManager{
        ///<summary>
        ///Multicast delegates are not serializable, so this
        ///field is marked as [NonSerialized].
        ///</summary>
        [NonSerialized]
        protected HybridDictionary mDelegates;
        private WeakReference mWeakReference;

        protected bool mEnabled = true;


        ///<summary>
        ///Constructor default.
        ///</summary>
        public WeakEventManager(){
            // The overload that takes enabled also sets and registers the weak reference.
            mWeakReference = new WeakReference(this);
            WeakEventGC.AddEventManager(mWeakReference);
        }
        ///<summary>
        ///Constructor that takes a boolean to specify
        ///if the event manager is enabled when it is coming
        ///alive.
        ///</summary>
        ///<param name="enabled">True if the WeakEventManager
        ///is enabled when the constructor finishes, False
        ///otherwise.</param>
        public WeakEventManager(bool enabled){
            mWeakReference = new WeakReference(this);
            WeakEventGC.AddEventManager(mWeakReference);
            mEnabled = enabled;
        }


        ///<summary>
        ///If not instantiated, returns a Multicastdelegates
        ///hashtable. Will also return an instantiated 
        ///multicastdelegates when it is requested.
        ///</summary>
        protected HybridDictionary GetDelegates(){
            if(mDelegates == null){
                mDelegates = new HybridDictionary();
            }
            return mDelegates;
        }


        ///<summary>
        ///Invokes this <see cref="WeakEventManager"/>'s multicast delegate
        ///for a particular event. Before the specific event is notified
        ///about, subscribers to all events are notified.
        ///</summary>
        ///<param name="eventName">Name of the event that is going to be invoked.</param>
        ///<param name="args">The array of arguments to notify all the subscribers with
        ///such as channelName and eventname.</param>
        public void Invoke(string eventName, object[] args){
            lock(EventLock.Lock){
                if(mEnabled){
                    Invoke(GetDelegates(), eventName, args);
                }
            }
        }
        ///<summary>
        ///Invoke with a targeting HybridDictionary. Protected
        ///so we had a public overload that didn't require a parameter
        ///for a targeting hybriddictionary.
        ///</summary>
        ///<param name="multicastDelegates">HybridDictionary.</param>
        ///<param name="eventName">Event to pass to the strong delegate.</param>
        ///<param name="args">Arguments for the strong delegate.</param>
        protected void Invoke(HybridDictionary multicastDelegates, string eventName, object[] args){
            // Skipped targets are compared by reference, so a subscriber registered for both all
            // events and this event runs once, all-events first.
            ArrayList targetsAlreadyNotified = new ArrayList();
            //notify all the All targets
            WeakMulticastDelegate wmd = (WeakMulticastDelegate)multicastDelegates[Constants.CAllEvents];
            if(wmd != null){
                targetsAlreadyNotified = wmd.Invoke(args);
            }

            wmd = (WeakMulticastDelegate)multicastDelegates[eventName];
            if(wmd != null){
                // When eventName is the all-events key itself, this second lookup finds the same
                // delegate and the skip list prevents a repeat call.
                wmd.Invoke(args, targetsAlreadyNotified);
            }
        }


        ///<summary>
        ///Adds notification to be registered that at which
        ///point, the subscribers to the channel will be notified.
        ///This overload should be used when adding subscribers
        ///that want all events to be notified.
        ///</summary>
        ///<param name="d">Delegate to call to notify subscribers.
        ///This Delegate is the handler called from the notification
        ///that is actually implementing the subscription.</param>
        public void Add(Delegate d){
            Add(d, Constants.CAllEvents);
        }
        ///<summary>
        ///Adds notification to be registered that at which
        ///point, the subscribers to the channel will be notified.
        ///</summary>
        ///<param name="d">Delegate to call to notify subscribers.
        ///This Delegate is the handler called from the notification
        ///that is actually implementing the subscription.</param>
        ///<param name="eventNames">Event names to add the delegate to.</param>
        public void Add(Delegate d, params string[] eventNames){
            foreach(string eventName in eventNames){
                // A separate WeakDelegate is stored under each event name; duplicates for one name
                // are dropped because Equals matches.
                Add(eventName, new WeakDelegate(d));
            }
        }
        ///<summary>
        ///Adds a WeakDelegate to the WeakMulticastDelegate within this
        ///class's multicast delegates.
        ///</summary>
        ///<param name="eventName">Name of the event to subscribe to.</param>
        ///<param name="d">Delegate to call to notify subscribers.
        ///This Delegate is the handler called from the notification
        ///that is actually implementing the subscription.</param>
        protected void Add(string eventName, WeakDelegate d){
            lock(EventLock.Lock){
                Add(GetDelegates(), eventName, d);
            }
        }
        ///<summary>
        ///Delegate that does the adding to the HybridDictionary.
        ///</summary>
        ///<param name="multicastDelegates">HybridDictionary.</param>
        ///<param name="eventName">Event to pass to the WeakDelegate.</param>
        ///<param name="d">WeakDelegate.</param>
        protected void Add(HybridDictionary multicastDelegates, string eventName, WeakDelegate d){
            WeakMulticastDelegate wmd = (WeakMulticastDelegate)multicastDelegates[eventName];
            if(wmd == null){
                wmd = new WeakMulticastDelegate();
                // Each new multicast delegate registers itself with the collector in its
                // constructor.
                multicastDelegates.Add(eventName, wmd);
            }
            wmd.Add(d);
        }


        ///<summary>
        ///Removes notification from the internal list of multicast delegates.
        ///This overload should be used when unsubscribing subscribers
        ///that want all events to be notified.
        ///</summary>
        ///<param name="d">Delegate to remove references to.
        ///This Delegate is the handler called from the notification
        ///that is actually implementing the subscription.</param>
        public void Remove(Delegate d){
            Remove(d, Constants.CAllEvents);
        }
        ///<summary>
        ///Removes notification from the internal list of multicast delegates.
        ///</summary>
        ///<param name="d">Delegate to remove references to.
        ///This Delegate is the handler called from the notification
        ///that is actually implementing the subscription.</param>
        ///<param name="eventNames">Event names to remove the delegate from.</param>
        public void Remove(Delegate d, params string[] eventNames){
            foreach(string eventName in eventNames){
                Remove(eventName, new WeakDelegate(d));
            }
        }
        ///<summary>
        ///Removes a WeakDelegate to the WeakMulticastDelegate within this
        ///class's multicast delegates.
        ///</summary>
        ///<param name="eventName">Name of the event to unsubscribe from.</param>
        ///<param name="d">Delegate to remove references to.
        ///This Delegate is the handler called from the notification
        ///that is actually implementing the subscription.</param>
        protected void Remove(string eventName, WeakDelegate d){
            lock(EventLock.Lock){
                Remove(GetDelegates(), eventName, d);
            }
        }
        ///<summary>
        ///Delegate that does the Removal to the HybridDictionary.
        ///</summary>
        ///<param name="multicastDelegates">HybridDictionary.</param>
        ///<param name="eventName">Event to remove from the WeakDelegate.</param>
        ///<param name="d">WeakDelegate.</param>
        protected void Remove(HybridDictionary multicastDelegates, string eventName, WeakDelegate d){
            // Removing the all-events key means removing the subscriber from every event, not only
            // the all-events list.
            if(eventName.Equals(Constants.CAllEvents)){
                Remove(multicastDelegates, d);
                return;
            }
            WeakMulticastDelegate wmd = (WeakMulticastDelegate)multicastDelegates[eventName];
            if(wmd != null){
                wmd.Remove(d);
                //check to see if there aren't anymore 
                //subscriptions in the multicast instance
                if(wmd.Count == 0){
                    multicastDelegates.Remove(eventName);
                    // The multicast delegate's own weak reference is passed so the collector's
                    // list can match it by identity.
                    WeakEventGC.RemoveMulticastDelegate(wmd.WeakReference);
                }
            }
            //if there are no more multicastdelegates in this event
            //manager, tell the GC about it.
            if(Count == 0){
                // Count reads the dictionary of event keys, so this fires only once no event name
                // remains.
                WeakEventGC.RemoveEventManager(mWeakReference);
            }
        }
        ///<summary>
        ///Removes a WeakDelegate from all the internal multicast delegates.
        ///</summary>
        ///<param name="multicastDelegates">MulticastDelegates HybridDictionary.</param>
        ///<param name="d">WeakDelegate to remove.</param>
        protected void Remove(HybridDictionary multicastDelegates, WeakDelegate d){
            lock(EventLock.Lock){
                // Keys are copied first so entries can be removed while looping.
                string[] delegateKeys = new string[multicastDelegates.Keys.Count];
                multicastDelegates.Keys.CopyTo(delegateKeys, 0);
                //go through the delegate keys backwards in order to remove obsolete members.
                for(int i = delegateKeys.GetLength(0) - 1; i > -1; i--){
                    string delegateKey = delegateKeys[i];
                    WeakMulticastDelegate wmd = (WeakMulticastDelegate)multicastDelegates[delegateKey];

                    wmd.Remove(d);
                    //check to see if there aren't anymore 
                    //subscriptions in the multicast instance
                    if(wmd.Count == 0){
                        multicastDelegates.Remove(delegateKey);
                        WeakEventGC.RemoveMulticastDelegate(wmd.WeakReference);
                    }
                }
                //if there are no more multicastdelegates in this event
                //manager, tell the GC about it.
                if(Count == 0){
                    WeakEventGC.RemoveEventManager(mWeakReference);
                }
            }
        }


        ///<summary>
        ///Clears out all the delegates in the WeakEventManager.
        ///</summary>
        public void Clear(){
            lock(EventLock.Lock){
                Clear(GetDelegates());
            }
        }
        ///<summary>
        ///Clears out all the multicast delegates from the 
        ///passed in hybrid dictionary.
        ///</summary>
        ///<param name="multicastDelegates">Hashtable to clear out.</param>
        protected void Clear(HybridDictionary multicastDelegates){
            // The emptied multicast delegates remain in the collector's list until they are
            // collected.
            foreach(WeakMulticastDelegate wmd in multicastDelegates.Values){
                wmd.Clear();
            }
            multicastDelegates.Clear();
        }


        ///<summary>
        ///Called to get rid of multicast delegates that no longer
        ///hold any weak delegates.
        ///</summary>
        protected internal void RemoveObsoleteMulticastDelegates(){
            RemoveObsoleteMulticastDelegates(GetDelegates());
        }
        ///<summary>
        ///Removes obsolete multicast delegates from a particular
        ///instance of HybridDictionary.
        ///</summary>
        protected void RemoveObsoleteMulticastDelegates(HybridDictionary multicastDelegates){
            string[] delegateKeys = new string[multicastDelegates.Keys.Count];
            multicastDelegates.Keys.CopyTo(delegateKeys, 0);
            //go through the delegate keys backwards in order to remove obsolete members.
            for(int i = delegateKeys.GetLength(0) - 1; i > -1; i--){
                string delegateKey = delegateKeys[i];
                WeakMulticastDelegate wmd = (WeakMulticastDelegate)multicastDelegates[delegateKey];
                // Count includes dead delegates, so a list holding only collected targets stays
                // until RemoveObsoleteDelegates empties it in an earlier sweep step.
                if(wmd.Count == 0){
                    multicastDelegates.Remove(delegateKey);
                    WeakEventGC.RemoveMulticastDelegate(wmd.WeakReference);
                }
            }
            //if there are no more multicastdelegates in this event
            //manager, tell the GC about it.
            if(Count == 0){
                WeakEventGC.RemoveEventManager(mWeakReference);
            }
        }


        ///<summary>
        ///Determines whether or not the event manager is 
        ///currently active in notifications between publishers
        ///and subscribers.
        ///</summary>
        public bool Enabled{
            get{ return mEnabled; }
            // While disabled, Invoke notifies no one; subscriptions are kept.
            set{ mEnabled = value; }
        }
        ///<summary>
        ///Gets the internally created System.WeakReference
        ///to this instance of the WeakEventManager.
        ///</summary>
        protected internal WeakReference WeakReference{
            get{ return mWeakReference; }
        }


        ///<summary>
        ///Gets the number of references this object has.
        ///</summary>
        public int Count{
            get{ 
                lock(EventLock.Lock){
                    // The count is of event keys, not of subscribers.
                    return GetDelegates().Count; 
                }
            }
        }


        ///<summary>
        ///Utility method to determine if the object being
        ///searched for is referenced by this event manager.
        ///</summary>
        ///<param name="objToFind">Object to find a reference to.</param>
        ///<returns>True if the object is being referenced, otherwise False.</returns>
        public bool Contains(object objToFind){
            return Contains(objToFind, Constants.CAllEvents);
        }
        ///<summary>
        ///Utility method to determine if the object being
        ///searched for is referenced by this event manager for a specific event.
        ///</summary>
        ///<param name="eventName">Name of the event.</param>
        ///<param name="objToFind">Object to find a reference to.</param>
        ///<returns>True if the object is being referenced, otherwise False.</returns>
        public bool Contains(object objToFind, string eventName){
            HybridDictionary multicastDelegates = GetDelegates();
            WeakMulticastDelegate wmd = (WeakMulticastDelegate)multicastDelegates[eventName];
            // Only the exact event key is searched; a subscriber registered for all events is not
            // found under a specific name.
            if (wmd == null) return false;

            return wmd.ContainsTarget(objToFind);
        }


        ///<summary>
        ///Gets the number of event references for this event manager
        ///for a specific channel.
        ///</summary>
        ///<param name="eventName">Name of the event to get references
        ///about.</param>
        ///<returns>Integer count of how many subscribers
        ///exist for this event.</returns>
        public int GetReferenceCount(string eventName){
            int count = 0;
            WeakMulticastDelegate wmd = (WeakMulticastDelegate)GetDelegates()[eventName];
            if(wmd != null){
                // Dead delegates still in the list are left out of the count.
                count = count + wmd.LiveCount;
            }
            return count;
        }
    }
}
