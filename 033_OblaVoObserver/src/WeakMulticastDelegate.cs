using System;
using System.Collections;

namespace OblaVo.Observer
{
    ///<summary>
    ///This class handles a set of weak references to handler objects
    ///and their notification methods. This is ultimately where the
    ///fan-out of the notification solution happens - where all the 
    ///invokations happen.
    ///</summary>
    [Serializable]
    public class WeakMulticastDelegate : IEnumerable{
        /// <summary>
        /// The collector tracks this object through this reference, so being in its list does not
        /// keep the object alive.
        /// </summary>
        private WeakReference mWeakReference;
        private ArrayList mDelegates;


        public WeakMulticastDelegate(){
            mWeakReference = new WeakReference(this);
            // Creating one starts the collector's static constructor when it has not run yet.
            WeakEventGC.AddMulticastDelegate(mWeakReference);
        }


        private ArrayList GetDelegates(){
            if(mDelegates == null){
                mDelegates = new ArrayList();
            }
            return mDelegates;
        }


        ///<summary>
        ///Executes a WeakMulticastDelete (in a single event channel/event) based on
        ///its array of notification targets it must notify. The targetsToSkip
        ///arraylist prevents a target object from being notified multiple times.
        ///This could happen if the target subscribes to this event through
        ///all event notification AND subscribes to this event from an event-specific
        ///notification.
        ///</summary>
        ///<param name="args">Arguments to execute based on.</param>
        ///<param name="targetsToSkip">ArrayList of targets to
        ///skip notifying based on. (Used so targets don't get notified twice)</param>
        ///<returns>A list of targets that were notified.</returns>
        public ArrayList Invoke(object[] args, ArrayList targetsToSkip){
            ArrayList notifiedTargets = new ArrayList();
            ArrayList delegates = GetDelegates();
            // Walking backwards lets dead entries be removed during the loop without skipping any;
            // live subscribers are therefore called newest first.
            for(int i = delegates.Count - 1; i > -1; i--){
                WeakDelegate wd = (WeakDelegate)delegates[i];
                //don't invoke if the method isn't actually around
                if(IsAlive(wd)){
                    //don't invoke if you're already registered in the skipped
                    //targets arrylist
                    if(targetsToSkip == null || 
                        !targetsToSkip.Contains(wd.Target)){
                        wd.Invoke(args);
                        // Target is read a second time; if the object is collected after Invoke,
                        // null is recorded.
                        notifiedTargets.Add(wd.Target);
                    }
                }else{
                    //since it's not alive, get rid of it.
                    Remove(wd);
                }
            }
            return notifiedTargets;
        }
        ///<summary>
        ///Same thing as Invoke(object[] args, ArrayList targetsToSkip), but
        ///just does not pass in a targetsToSkip Array List.
        ///</summary>
        ///<param name="args">Arguments to execute based on.</param>
        ///<returns>A list of targets that were notified.</returns>
        public ArrayList Invoke(object[] args){
            return Invoke(args, null);
        }


        ///<summary>
        ///Checks if a WeakDelegate is alive or not.
        ///</summary>
        ///<param name="d">WeakDelegate to check.</param>
        ///<returns>True if the WeakDelegate's IsAlive is true.</returns>
        private bool IsAlive(WeakDelegate d){
            return d.IsAlive;
        }


        ///<summary>
        ///Adds a WeakDelegate to the list of Delegates that are
        ///invoked when triggered to notify a subscriber.
        ///</summary>
        ///<param name="d">WeakDelegate.</param>
        public void Add(WeakDelegate d){
            //we're only adding it if it doesn't already contain the
            //same instance.
            ArrayList delegates = GetDelegates();
            // Equality is target and method name, so subscribing the same object twice for one
            // event stores a single entry.
            if(!delegates.Contains(d)){
                delegates.Add(d);
            }
        }


        ///<summary>
        ///Removes a WeakDelegate.
        ///</summary>
        ///<param name="d">WeakDelegate.</param>
        public void Remove(WeakDelegate d){
            ArrayList delegates = GetDelegates();
            if(delegates.Contains(d)){
                delegates.Remove(d);
            }
        }


        ///<summary>
        ///Clears out all the multicast delegates from this object.
        ///</summary>
        public void Clear(){
            GetDelegates().Clear();
        }


        ///<summary>
        ///Number of WeakDelegates in this WeakMulticastDelegate.
        ///Both dead and live, since the counting uses mDelegates.Count.
        ///</summary>
        public int Count{ 
            // Dead entries are counted as well, so this can be nonzero when no subscriber is
            // alive.
            get{ return GetDelegates().Count; }
        }


        ///<summary>
        ///Weak reference that is used to determine whether or not this
        ///object of WeakMulticastDelegate is still alive or not.
        ///</summary>
        public WeakReference WeakReference{ get { return mWeakReference; }}


        ///<summary>
        ///Implementation of IEnumerable for this class.
        ///Allows callers to iterate over the list of WeakDelegates
        ///using foreach loops.
        ///</summary>
        public IEnumerator GetEnumerator(){
            return GetDelegates().GetEnumerator();
        }


        ///<summary>
        ///Removes the weak delegates whose targets have been
        ///garbage collected.
        ///</summary>
        protected internal void RemoveObsoleteDelegates(){
            ArrayList delegates = GetDelegates();
            for(int i = delegates.Count - 1; i > -1; i--){
                WeakDelegate wd = (WeakDelegate)delegates[i];
                // Dead entries are removed here; emptying the list lets the manager drop this
                // delegate in the following step.
                if(!IsAlive(wd)){
                    delegates.RemoveAt(i);
                }
            }
        }


        ///<summary>
        ///Utility method to determine if a target object can be found within
        ///the weak multicast delegate, referencing any of the weak delegates.
        ///</summary>
        ///<param name="target">Object to look for.</param>
        ///<returns>True if the target object is being referenced by a weak
        ///delegate in this weak multicast delegate, otherwise false.</returns>
        internal bool ContainsTarget(object target){
            foreach(WeakDelegate wd in GetDelegates()){
                // Reference comparison; a dead entry reads as null and matches a null target.
                if(wd.Target == target) return true;
            }
            return false;
        }


        ///<summary>
        ///Counts the number of live weak delegates stored
        ///within this multicast delegate.
        ///</summary>
        internal int LiveCount{
            get{
                int count = 0;
                foreach(WeakDelegate wd in GetDelegates()){
                    if(IsAlive(wd)){
                        count++;
                    }
                }
                return count;
            }
        }
    }
}
