using System;
using System.Collections;
using System.Reflection;

namespace CSLA
{
  /// <summary>
  /// Manages published events and observers
  /// for a single subject.
  /// </summary>
  [Serializable()]
  public class EventsManager : Observer.IPublisher, Observer.IObservable, Observer.ISubscriber
  {
    #region non-serialized variables
    /// <summary>
    /// These three lists are serialized with the subject; they carry server-side channel events and
    /// requests to the client.
    /// </summary>
    [NotUndoable]
    private System.Collections.ArrayList mChannelEvents = new System.Collections.ArrayList();
    [NotUndoable]
    private System.Collections.ArrayList mChannelRequests = new System.Collections.ArrayList();
    [NotUndoable]
    private System.Collections.ArrayList mChannelRegistrations = new System.Collections.ArrayList();
    /// <summary>
    /// Observers and queues are not serialized, so after deserialization they are null. Every use
    /// below recreates them on demand.
    /// </summary>
    [NonSerialized()]
    [NotUndoable]
    private System.Collections.ArrayList mObservers = new System.Collections.ArrayList();
    [NonSerialized()]
    [NotUndoable]
    private System.Collections.ArrayList mRegisterQueue = new System.Collections.ArrayList();
    [NonSerialized()]
    [NotUndoable]
    private System.Collections.ArrayList mUnregisterQueue = new System.Collections.ArrayList();
    [NonSerialized()]
    [NotUndoable]
    private System.Collections.Queue mNotifyQueue = new System.Collections.Queue();
    /// <summary>
    /// True only while NotifyObserversNow delivers an event. Register and Unregister calls then go
    /// to the queues instead of mObservers.
    /// </summary>
    [NotUndoable]
    private bool mNotifying;
    #endregion

    #region Constructor
    public EventsManager()
    {
    }
    #endregion

    /// <summary>
    /// Allows registration of observers.
    /// </summary>
    public void Register(Observer.IObserver observer)
    {
      // Changing mObservers while it is being enumerated would make the ArrayList enumerator
      // throw, so the change waits in a queue.
      if (this.mNotifying)
      {
        // A notification at this instance is going on
        // queue up registered observers
        if (this.mRegisterQueue == null) mRegisterQueue = new ArrayList();
        if (!mRegisterQueue.Contains(observer))
        {
          mRegisterQueue.Add(observer);
        }
      }
      else
      #region Normal registering
      {
        // Hey, there aren't any messages in the air
        // lets just add the guy to the list!
        if (this.mObservers == null) mObservers = new ArrayList();
        if (!this.mObservers.Contains(observer))
        {
          this.mObservers.Add(observer);
        }
      }   
      #endregion 
    }

    // Use these functions to unregister and register observers
    public void Unregister(Observer.IObserver observer)
    {
      // Same deferral as Register. Duplicates are ignored, and removing an observer not in the
      // list does nothing.
      if (this.mNotifying)
      {
        // A notification at this instance is going on
        // queue up unregistered observers
        if (this.mUnregisterQueue == null) mUnregisterQueue = new ArrayList();
        if (!mUnregisterQueue.Contains(observer))
        {
          mUnregisterQueue.Add(observer);
        }
      }
      else
      #region Normal unregistering
      {
        // Hey, there aren't any messages in the air
        // lets just remove the guy from the list!
        if (this.mObservers == null) mObservers = new ArrayList();
        if (this.mObservers.Contains(observer))
        {
          this.mObservers.Remove(observer);
        }
      }   
      #endregion 
    }

    // clear all the observers in one call
    internal void ClearObservers()
    {
      if (this.mObservers != null)
        this.mObservers.Clear();
    }

    // The manager itself does not handle any channel events
    public void ChannelNotification(Observer.ChannelEvent evt)
    {
    }
    #region Publish, subscribe and notify channel events

    internal void PublishToChannel(Observer.IPublisher publisher, string channel, string name, Object value)
    {
      Observer.ChannelEvent eventObj = new Observer.ChannelEvent(publisher, channel, name, value);
      // On the server the event is kept and replayed on the client after deserialization. On the
      // client it is published at once.
      if (CodeRunning.OnServer())
      {
        // Save the events for the client for later
        this.mChannelEvents.Add(eventObj);
      }
      else
      {
        // Channelevents can be sent from client side
        Observer.EventChannels.Publish(eventObj);
      }
    }
    internal void RegisterToChannel(Observer.ISubscriber subscriber, string channel)
    {
      // A duplicate channel name is recorded only once, so the client subscribes once per channel.
      if (CodeRunning.OnServer())
      {
        // We are on the server object side, so we cannot register
        // for events, but we need to record the channels that
        // our client object needs to subscribe in the recreated
        // instance on the client
        if (!this.mChannelRequests.Contains(channel))
        {
          this.mChannelRequests.Add(channel);
        }
      }
      else
      { 
        // Client code here
        this.RegisterOnClient(subscriber, channel);
      }
    }
    // seperated for use by client deserialization
    private void RegisterOnClient(Observer.ISubscriber subscriber, string channel)
    {
      if (this.mChannelRegistrations == null)
      {
        this.mChannelRegistrations = new System.Collections.ArrayList();
      }
      // avoid repetitions
      if (!this.mChannelRegistrations.Contains(channel))
      {
        Observer.EventChannels.Register(channel, subscriber);
        this.mChannelRegistrations.Add(channel);
      }
    }

    internal void UnregisterFromChannels(Observer.ISubscriber subscriber)
    {
      if (this.mChannelRegistrations == null)
      {
        this.mChannelRegistrations = new System.Collections.ArrayList();
      }
      // Unsubscribes every recorded channel, then forgets them all. With none recorded this does
      // nothing.
      foreach (string channel in this.mChannelRegistrations)
      {
        Observer.EventChannels.UnRegister(channel, subscriber);
      }
      this.mChannelRegistrations.Clear();
    }
    #endregion
    // Call the observers from the observed
    // to update them on state changes
    internal void NotifyObservers(Observer.EventBase evt)
    {
      if (mNotifyQueue == null)
        mNotifyQueue = new System.Collections.Queue();
      // Events raised during a delivery are queued, never nested. Example: an observer handling E1
      // raises E2 on this subject; E2 waits here and goes out after every observer has had E1.
      this.mNotifyQueue.Enqueue(evt);
      if (!mNotifying)
      {
        while( mNotifyQueue.Count >0)
        {
          NotifyObserversNow(mNotifyQueue.Dequeue() as Observer.EventBase);
        }
      }
    }
    private void NotifyObserversNow(Observer.EventBase evt)
    {
      // Guard against re-entry; NotifyObservers already avoids calling this while a delivery is
      // running.
      if (mNotifying)
        return;
      this.mNotifying = true;
      if (this.mRegisterQueue == null)
        mRegisterQueue = new ArrayList();
      if (this.mUnregisterQueue == null)
        mUnregisterQueue = new ArrayList();

      // Lets clear out the event queue so we don't do it
      // recursively
      mRegisterQueue.Clear();
      mUnregisterQueue.Clear();

      try
      {
        if (this.mObservers == null) 
          mObservers = new ArrayList();
        foreach (Observer.IObserver item in mObservers)
        {
          // Loop through observers and notify them
          item.Notification(evt);
        }
        // When the notification as been transmitted
        // we can deliver the queued in and out packages

        // process registers
        foreach (Observer.IObserver item in mRegisterQueue)
        {
          // Queued registrations are applied before unregistrations, so an observer both added and
          // removed during one delivery ends up removed. Neither one receives the current event.
          if (!this.mObservers.Contains(item))
            this.mObservers.Add(item);
        }
        // process unregisters
        foreach (Observer.IObserver item in mUnregisterQueue)
        {
          if (this.mObservers.Contains(item))
            this.mObservers.Remove(item);
        }
      }
      finally
      {
        // This runs even when an observer throws, so the subject is not left stuck in notifying
        // mode. Queued changes from the failed pass are dropped.
        mRegisterQueue.Clear();
        mUnregisterQueue.Clear();
        mNotifying = false;
      }
    }
    internal void RegisterToObjects(Observer.IObserver parent)
    {
      if (parent is System.Collections.ICollection)
      {
        System.Collections.ICollection coll = parent as System.Collections.ICollection;
        // Only the framework's own list types have their items observed; other collections are
        // skipped.
        if (coll is BusinessCollectionBase || coll is ReadOnlyCollectionBase || coll is RootCollectionBase)
        {
          foreach (object item in coll)
          {
            if (item is Observer.IObservable)
              (item as Observer.IObservable).Register(parent);
          }
        }
      }
      // The walk goes up to object because GetFields does not return private fields of base types.
      // The DeclaringType check keeps inherited non-private fields from being visited twice.
      for (Type type = parent.GetType(); type != typeof(object); type = type.BaseType)
      {
        foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic))
        {
          if (fi.DeclaringType.Equals(type) && Attribute.IsDefined(fi, typeof(AutoObserve)))
          {
            object fieldValue = fi.GetValue(parent);
            if (fieldValue != null && fieldValue is Observer.IObservable)
              (fieldValue as Observer.IObservable).Register(parent);
          }
        }
      }
    }

    internal void UnregisterFromObjects(Observer.IObserver parent)
    {
      if (parent is System.Collections.ICollection)
      {
        System.Collections.ICollection coll = parent as System.Collections.ICollection;
        if (coll is BusinessCollectionBase || coll is ReadOnlyCollectionBase || coll is RootCollectionBase)
        {
          foreach (object item in coll)
          {
            if (item is Observer.IObservable)
              (item as Observer.IObservable).Unregister(parent);
          }
        }
      }
      for (Type type = parent.GetType(); type != typeof(object); type = type.BaseType)
      {
        foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic))
        {
          if (fi.DeclaringType == type && Attribute.IsDefined(fi, typeof(AutoObserve)))
          {
            object fieldValue = fi.GetValue(parent);
            if (fieldValue != null && fieldValue is Observer.IObservable)
              (fieldValue as Observer.IObservable).Unregister(parent);
          }
        }
      }
    }
    internal bool AutoObserveChild(object parent, object child)
    {
      for (Type type = parent.GetType(); type != typeof(object); type = type.BaseType)
      {
        foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic))
        {
          if (fi.DeclaringType == type && Attribute.IsDefined(fi, typeof(AutoObserve)))
          {
            object fieldValue = fi.GetValue(parent);
            // This is a reference comparison: only the very instance held in a marked field counts
            // as an auto-observed child.
            if (fieldValue != null && fieldValue == child)
            {
              return true;
            }
          }
        }
      }
      return false;
    }
    internal void AutoDisposeChildren(Observer.IObserver parent)
    {
      for (Type type = parent.GetType(); type != typeof(object); type = type.BaseType)
      {
        foreach (FieldInfo fi in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic))
        {
          // Disposes the values of AutoDispose-marked fields that implement IDisposable.
          if (fi.DeclaringType == type && Attribute.IsDefined(fi, typeof(AutoDispose)))
          {
            object fieldValue = fi.GetValue(parent);
            if (fieldValue != null && fieldValue is IDisposable)
            {
              (fieldValue as IDisposable).Dispose();
            }
          }
        }
      }
    }

    internal void Deserialized(Observer.IObserver observer)
    {
      // On the server nothing happens, so requests and queued events stay for the next
      // deserialization on a client.
      if (CodeRunning.OnClient())
      {
        // Make sure we set up our auto observing references
        this.RegisterToObjects(observer);

        // Fix up any global events
        try
        {
          // The observer nees to register to the request channels
          System.Collections.ArrayList carried = this.mChannelRegistrations;
          this.mChannelRegistrations = new System.Collections.ArrayList();
          if (carried != null) this.mChannelRequests.AddRange(carried);
          foreach (string request in this.mChannelRequests)
          {
            // A request is only honoured if the observer is also an ISubscriber.
            if (observer is Observer.ISubscriber)
              this.RegisterOnClient((observer as Observer.ISubscriber), request);
          }

          // We can also fire of any events the server may have happily
          // published on our behalf when the client was away
          foreach (Observer.ChannelEvent evnt in mChannelEvents)
          {
            Observer.EventChannels.Publish(evnt);
          }
        }
        finally   // make sure this is cleared in any case
        {
          // These are cleared even if a publish throws, so events are not replayed twice and
          // requests are not re-applied.
          mChannelEvents.Clear();
          mChannelRequests.Clear();
        }
      }
    }
    /// <summary>
    /// Returns the live list, so a caller's changes alter what UnregisterFromChannels later visits.
    /// </summary>
    internal System.Collections.ArrayList ChannelRegistrations
    {
      get
      {
        return this.mChannelRegistrations;
      }
    }
  }
}
