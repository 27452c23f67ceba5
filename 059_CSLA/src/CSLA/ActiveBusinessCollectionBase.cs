using System;
using System.ComponentModel;
using System.Collections;

namespace CSLA
{
  /// <summary>
  /// Makes a business list able to subscribe or publish events
  /// </summary>
  [Serializable()]
  public class ActiveBusinessCollectionBase : BusinessCollectionBase, Observer.IObserver, Observer.IObservable, Observer.IPublisher, Observer.ISubscriber, IDisposable
  {
    protected override void OnListChanged(ListChangedEventArgs e)
    {
      base.OnListChanged(e);
      // Observers get the list's IsDirty after every list change, whatever its kind.
      NotifyEvent("IsDirty", IsDirty);
    }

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
      // Only events from children still in this list are acted on. EndUpdate is reported as
      // ItemChanged at the index of the event's value. IndexOf gives -1 if that value is not in
      // the list.
      if (evt.Source is BusinessBase &&
        Contains((evt.Source as BusinessBase)))
      {
        if ((evt as Observer.SimpleEvent).Name.Equals("IsDirty"))
        {
          NotifyEvent((evt as Observer.SimpleEvent).Name, IsDirty);
        }
        else if ((evt as Observer.SimpleEvent).Name.Equals("IsValid"))
        {
          NotifyEvent((evt as Observer.SimpleEvent).Name, IsValid);
        }
        else if ((evt as Observer.SimpleEvent).Name.Equals("EndUpdate"))
        {
          NotifyEvent("IsDirty", IsDirty);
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
    protected void RegisterToChannel(string channel)
    {
      this.mEventsManager.RegisterToChannel(this, channel);
    }
    protected void UnregisterFromChannels()
    {
      this.mEventsManager.UnregisterFromChannels(this);
    }
    protected ArrayList GetChannelRegistrations()
    {
      return this.mEventsManager.ChannelRegistrations;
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
    /// <summary>
    /// Each added child gets this list as an observer, so its IsDirty, IsValid and EndUpdate events
    /// reach Notification.
    /// </summary>
    protected override void OnInsertComplete(int index, Object val)
    {
      base.OnInsertComplete(index, val);
      (val as Observer.IObservable).Register(this);
    }

    protected override void OnRemoveComplete(int index, object val)
    {
      base.OnRemoveComplete(index, val);
      (val as Observer.IObservable).Unregister(this);
    }

    /// <summary>
    /// This runs while the children are still in List, so each can drop this list as observer
    /// before the list empties.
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
      // Children are disposed first, then this list's observers, channel links and object links
      // are dropped. A second call does nothing.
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
    ~ActiveBusinessCollectionBase()
    {
      Dispose(false);
    }
    #endregion
    #endregion

    #region OnDeserialized
    protected override void Deserialized()
    {
      base.Deserialized();
      // Manager fix-up and parent links are done before OnDeserialized, so overrides see them in
      // place.
      this.mEventsManager.Deserialized(this);
      // the list object may be binding deserialized
      // child objects, so set the parent references in
      // the child object list
      this.SetParentReferencesInChildren();
      OnDeserialized();
    }
    protected virtual void OnDeserialized()
    {
      // do nothing, this is here so child classes
      // can override it if they need to
    }

    /// <summary>
    /// Sets the parent references in any child
    /// objects in this list.
    /// </summary>
    private void SetParentReferencesInChildren()
    {
      // Every item must be an ActiveBusinessBase; any other item type throws InvalidCastException
      // here.
      foreach (ActiveBusinessBase child in this.List)
        child.SetParent(this);
    }
    #endregion
  }

}
