using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Threading;

namespace OblaVo.Observer
{
    ///<summary>
    ///This class's purpose is to go through the lists of multicast
    ///delegates, event managers and channels to remove obsolete items
    ///off the garbage collection. This only needs to happen because
    ///our program uses weak references. WeakEventGC isn't constrained
    ///to a single instance of EventChannels. WeakEventGC runs through an
    ///optional BackgroundWorker thread. If you are aggressively
    ///subscribing and unsubscribing channels in your application
    ///or decide to not use the background thread, please make sure
    ///GarbageCollection is called manually for performance of larger
    ///applications.
    ///</summary>
    public class WeakEventGC{
        /// <summary>
        /// Milliseconds passed to Thread.Sleep: one sweep every 10 seconds.
        /// </summary>
        private const long CGarbageCollectionInterval = 10000;

        private static ArrayList mMulticastDelegates;
        private static ArrayList mEventManagers;

        private static BackgroundWorker mBackgroundWorker;


        static WeakEventGC(){
            try{
                // A missing "Location" key gives null and ToLower throws NullReferenceException,
                // which is caught so the worker still starts.
                string location = ConfigurationManager.AppSettings["Location"].ToLower();
                if(location == "server"){
                    //EventChannels are deployed as server singletons, so
                    //GarbageCollection is handled by the server-side singleton
                    return;
                }
            } catch(NullReferenceException){}//ignore and do a normal clean-up

            // The static constructor runs on first use of this class, which is the first
            // WeakMulticastDelegate being created.
            Worker.RunWorkerAsync(CGarbageCollectionInterval);
        }


        ///<summary>
        ///Contains all the multicast delegates registered with
        ///this instance of EventChannels. Multicast delegates create
        ///sets of WeakDelegates, which are separated out by event names.
        ///</summary>
        private static ArrayList MulticastDelegates{
            get{ 
                if(mMulticastDelegates == null){
                    mMulticastDelegates = new ArrayList();
                }
                return mMulticastDelegates; 
            }
        }
        ///<summary>
        ///Contains all the event managers registered with
        ///this instance of EventChannels. These event managers
        ///handle the complete set of distribution and notification
        ///strategies for a particular event channel and manage
        ///adding and removing multicast delegates.
        ///</summary>
        private static ArrayList EventManagers{
            get{ 
                if(mEventManagers == null){
                    mEventManagers = new ArrayList();
                }
                return mEventManagers; 
            }
        }


        ///<summary>
        ///Lazy instantiated static BackgroundWorker that handles collecting
        ///obsolete multicast delegates and channels.
        ///</summary>
        private static BackgroundWorker Worker{
            get{
                if(mBackgroundWorker == null){
                    mBackgroundWorker = new BackgroundWorker();
                    mBackgroundWorker.DoWork +=new DoWorkEventHandler(BackgroundWorkerDoWork);
                }
                return mBackgroundWorker;
            }
        }


        ///<summary>
        ///Adds a multicast delegate to the internal ArrayList of
        ///multicast delegates.
        ///</summary>
        ///<param name="w">WeakReference to the multicast delegate.</param>
        internal static void AddMulticastDelegate(WeakReference w){
            Add(MulticastDelegates, w);
        }
        ///<summary>
        ///Adds an event manager to the internal ArrayList of
        ///event managers.
        ///</summary>
        ///<param name="w">WeakReference to the event manager.</param>
        internal static void AddEventManager(WeakReference w){
            Add(EventManagers, w);
        }
        ///<summary>
        ///Handles adding WeakReferences to an arrary list.
        ///</summary>
        ///<param name="list">ArrayList to add the WeakReference to.</param>
        ///<param name="w">WeakReference to add.</param>
        private static void Add(ArrayList list, WeakReference w){
            // WeakReference does not override Equals, so Contains matches only the same
            // WeakReference instance and each owner must pass its own stored reference.
            if(!list.Contains(w)){
                list.Add(w);
            }
        }


        ///<summary>
        ///Removes a multicast delegate from it's internal ArrayList.
        ///</summary>
        ///<param name="w">WeakReference to the WeakMulticastDelegate.</param>
        internal static void RemoveMulticastDelegate(WeakReference w){
            Remove(MulticastDelegates, w);
        }
        ///<summary>
        ///Removes an event manager.
        ///</summary>
        ///<param name="w">WeakReference to the event manager.</param>
        internal static void RemoveEventManager(WeakReference w){
            Remove(EventManagers, w);
        }
        ///<summary>
        ///Out of the array list, removes a particular weak reference.
        ///</summary>
        ///<param name="list">ArrayList containing the weak reference.</param>
        ///<param name="w">WeakReference to remove.</param>
        private static void Remove(ArrayList list, WeakReference w){
            if(list.Contains(w)){
                list.Remove(w);
            }
        }


        ///<summary>
        ///Runs our GarbageCollection routines in the background. Once cancellation
        ///is requested, the collection stops and the result is marked as cancelled.
        ///</summary>
        ///<param name="sender">Object calling GarbageCollection.</param>
        ///<param name="e">DoWorkEventArgs - containing the arguments for the
        ///BackgroundWorker.</param>
        private static void BackgroundWorkerDoWork(object sender, DoWorkEventArgs e){
            BackgroundWorker worker = sender as BackgroundWorker;
            int gcInterval = Convert.ToInt32(e.Argument);
            e.Result = null;

            // The loop never exits; once cancellation is requested it spins setting Cancel without
            // sleeping.
            while(true){
                if(worker.CancellationPending){
                    e.Cancel = true;
                }else{
                    // Order matters: dead targets are pruned first so the managers can then drop
                    // the emptied multicast delegates, and finally channels drop the empty
                    // managers.
                    DoGarbageCollection();
                    Thread.Sleep(gcInterval);
                }
            }
        }

        ///<summary>
        ///Does the GarbageCollection.
        ///</summary>
        private static void DoGarbageCollection(){
            CollectDelegates();
            CollectMulticastDelegates();
            CollectEventManagers();
        }
        ///<summary>
        ///Goes through the existing delegates and removes extraneous weak delegates
        ///from the multicast delegates they are stored in.
        ///</summary>
        private static void CollectDelegates(){
            ArrayList multicastDelegates = MulticastDelegates;
            //we're going through this list backwards because we are potentially
            //removing items as we go. this is how obsolete multicast delegates
            //are removed. if they are completely out of references, we can remove
            //them from the referencing list.
            for(int i = multicastDelegates.Count - 1; i > -1; i--){
                // The lock is taken per item, so publishes can interleave between items.
                lock(EventLock.Lock){
                    // The list may have shrunk since the index was computed.
                    if(i >= multicastDelegates.Count){
                        continue;
                    }
                    WeakReference w = (WeakReference)multicastDelegates[i];
                    if(w.IsAlive){
                        //tell the multicast delegate to remove 
                        //obsolete eventmanagers from itself.
                        WeakMulticastDelegate wmd = (WeakMulticastDelegate)(w.Target);
                        wmd.RemoveObsoleteDelegates();
                    }else{
                        multicastDelegates.RemoveAt(i);
                    }
                }
            }
        }
        ///<summary>
        ///Tells event managers to remove obsolete weak multicast 
        ///delegates from their internal list.
        ///</summary>
        private static void CollectMulticastDelegates(){
            //we're going through this list backwards because we are potentially
            //removing items as we go.
            for(int i = EventManagers.Count - 1; i > -1; i--){
                lock(EventLock.Lock){
                    // The list is read inside the lock but its Count was read outside it, so the
                    // index is checked again here in case the list has shrunk.
                    if(i >= EventManagers.Count){
                        continue;
                    }
                    WeakReference w = (WeakReference)EventManagers[i];
                    if(w.IsAlive){
                        //tell the event manager to remove 
                        //obsolete eventmanager from itself.
                        WeakEventManager wem = (WeakEventManager)(w.Target);
                        wem.RemoveObsoleteMulticastDelegates();
                    }else{
                        EventManagers.RemoveAt(i);
                    }
                }
            }
        }
        ///<summary>
        ///Tells EventChannnels to remove all obsolete event managers from itself and
        ///the static dictionary of channels.
        ///</summary>
        private static void CollectEventManagers(){
            EventChannels.RemoveObsoleteChannels();
        }
    }
}
