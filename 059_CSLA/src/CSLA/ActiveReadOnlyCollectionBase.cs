using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

namespace CSLA
{
  /// <summary>
  /// Makes a business collection able to subscribe or publish events
  /// </summary>
  [Serializable()]
  public class ActiveReadOnlyCollectionBase :
    ReadOnlyCollectionBase, Observer.IObserver, Observer.IObservable, Observer.ISubscriber, Observer.IPublisher, IDisposable
  {
    /// <summary>
    /// Excluded from undo but serialized with the collection, so its channel requests and events
    /// survive the trip to the client.
    /// </summary>
    [NotUndoable]
    EventsManager mEventsManager = new EventsManager();
    [NotUndoable]
    bool mDisposed;
    
    /// <summary>
    /// Typed to ReadOnlyBase so Notification can test whether the event source is a member.
    /// </summary>
    public bool Contains(ReadOnlyBase item)
    {
      return List.Contains(item);
    }
    /// <summary>
    /// Receive notification of an event
    /// </summary>
    /// <param name="evt">The event</param>
    public void Notification(Observer.EventBase evt)
    {
      OnNotification(evt);

      // Only EndUpdate from a contained child matters here. It is reported as ItemChanged at the
      // index of the event's value, or -1 if that value is absent.
      if (evt.Source is ReadOnlyBase && Contains(evt.Source as ReadOnlyBase))
      {
        if ((evt as Observer.SimpleEvent).Name.Equals("EndUpdate"))
        {
          OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf((evt as Observer.SimpleEvent).Value)));
        }
      }
    }
    protected virtual void OnNotification(Observer.EventBase evt)
    {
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
    protected void RegisterToChannel(string channel)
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
    protected void RegisterToObjects()
    {
      mEventsManager.RegisterToObjects(this);
    }
    protected void UnregisterFromObjects()
    {
      mEventsManager.UnregisterFromObjects(this);
    }
    #region Disposal

    /// <summary>
    /// Each added child gets this collection as an observer, so its EndUpdate reaches Notification.
    /// </summary>
    protected override void OnInsertComplete(int index, Object val)
    {
      base.OnInsertComplete(index, val);
      (val as Observer.IObservable).Register(this);
    }

    /// <summary>
    /// Removed children stop notifying this collection.
    /// </summary>
    protected override void OnRemoveComplete(int index, object val)
    {
      base.OnRemoveComplete(index, val);
      (val as Observer.IObservable).Unregister(this);
    }

    /// <summary>
    /// This runs while the items are still in List, so each child can be unregistered before the
    /// list is emptied.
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
      // Contained children are disposed before this collection's own observers, channels and
      // object links are dropped. Repeat calls skip all of it.
      if (!mDisposed)
      {
        // free your own resources
        if (disposing)
        {
          // dispose contained children
          foreach (Object child in this.List)
          {
            if (child is IDisposable)
            {
              (child as IDisposable).Dispose();
            }
          }
          // dispose managed resources
          mEventsManager.ClearObservers();
          mEventsManager.UnregisterFromChannels(this);
          mEventsManager.UnregisterFromObjects(this);
        }
      }
      mDisposed = true;
    }
    ~ActiveReadOnlyCollectionBase()
    {
      Dispose(false);
    }
    #endregion
    #endregion
    protected override void Deserialized()
    {
      base.Deserialized();
      // Channel and observer fix-up runs before OnDeserialized so overrides see it done.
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
