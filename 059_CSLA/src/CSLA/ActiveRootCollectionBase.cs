/*
 * Adds observer and channel messaging to a root collection through its EventsManager. Insert,
 * remove, set and clear overrides subscribe this collection to IObservable children as they enter
 * the list and unsubscribe it as they leave. A child's EndUpdate event then becomes a ListChanged
 * ItemChanged notification for its position. Dispose drops observers and subscriptions and empties
 * the list, and Deserialized restores the client-side subscriptions.
 */
using System;
using System.ComponentModel;

namespace CSLA
{
  /// <summary>
  /// Makes a RootBusinessCollection able to subscribe or publish events
  /// </summary>
  [Serializable()]
  public class ActiveRootCollectionBase : RootCollectionBase, Observer.IObserver, Observer.ISubscriber, Observer.IPublisher, Observer.IObservable, IDisposable
  {
    [NotUndoable]
    protected EventsManager mEventsManager = new EventsManager();
    [NotUndoable]
    bool mDisposed;
    /// <summary>
    /// Receive notification of an event
    /// </summary>
    /// <param name="evt">The event</param>
    public void Notification(Observer.EventBase evt)
    {
      OnNotification(evt);

      // Only EndUpdate events from a BusinessBase in this list are acted on; every other event
      // reaches only the hook.
      if (evt.Source is BusinessBase && Contains(evt.Source as BusinessBase))
      {
        if ((evt as Observer.SimpleEvent).Name.Equals("EndUpdate"))
        {
          // The index is that of the event's Value: if Value is the child at position 2,
          // ItemChanged is raised for index 2, and a Value not in the list gives -1.
          OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf((evt as Observer.SimpleEvent).Value)));
        }
      }
    }
    /// <summary>
    /// Register an observer for this subject
    /// </summary>
    /// <param name="observer">Observer to register</param>
    public void Register(Observer.IObserver observer)
    {
      mEventsManager.Register(observer);
    }
    /// <summary>
    /// Unregister an observer
    /// </summary>
    /// <param name="observer">Observer to unregister</param>
    public void Unregister(Observer.IObserver observer)
    {
      mEventsManager.Unregister(observer);
    }
    public void ChannelNotification(Observer.ChannelEvent evt)
    {
      OnChannelNotification(evt);
    }
    protected virtual void OnChannelNotification(Observer.EventBase evt)
    {
    }
    protected void PublishToChannel(string channel, string name, Object value)
    {
      this.mEventsManager.PublishToChannel(this, channel, name, value);
    }
    /// <summary>
    /// Public, unlike the other channel helpers, so outside code can subscribe this collection to a
    /// channel.
    /// </summary>
    public void RegisterToChannel(string channel)
    {
      this.mEventsManager.RegisterToChannel(this, channel);
    }
    protected void UnregisterFromChannels()
    {
      this.mEventsManager.UnregisterFromChannels(this);
    }
    protected void NotifyEvent(string name, Object value)
    {
      mEventsManager.NotifyObservers(new Observer.SimpleEvent(this, name, value));
    }
    protected virtual void OnNotification(Observer.EventBase evt)
    {
    }
    protected void RegisterToObjects()
    {
      mEventsManager.RegisterToObjects(this);
    }
    protected void UnregisterFromObjects()
    {
      mEventsManager.UnregisterFromObjects(this);
    }

    #region Disposal

    protected override void OnInsertComplete(int index, Object val)
    {
      base.OnInsertComplete(index, val);
      // Items that are not observable are allowed; this collection simply does not subscribe to
      // them.
      if (val is Observer.IObservable)
      {
        (val as Observer.IObservable).Register(this);
      }
    }

    protected override void OnRemoveComplete(int index, object val)
    {
      base.OnRemoveComplete(index, val);
      if (val is Observer.IObservable)
      {
        (val as Observer.IObservable).Unregister(this);
      }
    }

    /// <summary>
    /// A replaced item is unsubscribed and its replacement subscribed, so the old child no longer
    /// raises list changes here.
    /// </summary>
    protected override void OnSetComplete(int index, object oldValue, object newValue)
    {
      base.OnSetComplete(index, oldValue, newValue);
      if (oldValue is Observer.IObservable)
      {
        (oldValue as Observer.IObservable).Unregister(this);
      }
      if (newValue is Observer.IObservable)
      {
        (newValue as Observer.IObservable).Register(this);
      }
    }

    /// <summary>
    /// Unsubscribes from each IObservable child still in List.
    /// </summary>
    protected override void OnClear()
    {
      base.OnClear();
      foreach (Object child in this.List)
      {
        if (child is Observer.IObservable)
        {
          (child as Observer.IObservable).Unregister(this);
        }
      }
    }

    #region Dispose
    /// <summary>
    /// Dispose the object
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Dispose the object
    /// </summary>
    /// <param name="disposing">Signals this is an actual dispose</param>
    protected virtual void Dispose(bool disposing)
    {
      // Second and later calls do nothing, and the finalizer path only sets the flag.
      if (!mDisposed)
      {
        // free your own resources
        if (disposing)
        {
          // dispose managed resources
          mEventsManager.ClearObservers();
          mEventsManager.UnregisterFromChannels(this);
          mEventsManager.UnregisterFromObjects(this);
          // The list is emptied only after subscriptions are dropped; unlike the other collection
          // bases, children are not disposed.
          base.Clear();
        }
      }
      mDisposed = true;
    }
    ~ActiveRootCollectionBase()
    {
      Dispose(false);
    }
    #endregion
    #endregion
    protected override void Deserialized()
    {
      base.Deserialized();
      // On the client this re-subscribes to the list's children and AutoObserve fields, rejoins
      // saved channels and replays server-stored events.
      this.mEventsManager.Deserialized(this);
      OnDeserialized();
    }
    protected virtual void OnDeserialized()
    {
      // do nothing, this is here so child classes
      // can override it if they need to
    }
  }

}
