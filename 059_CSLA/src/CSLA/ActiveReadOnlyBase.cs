/*
 * Gives a read-only business object the same observer and channel messaging as the editable base,
 * with every call routed through a private EventsManager. It never passes child events on by
 * itself: Notification only calls the OnNotification hook, and events leave only through
 * NotifyEvent and PublishToChannel.
 */
using System;
using System.Runtime.Serialization;

namespace CSLA
{
  /// <summary>
  /// Makes a business object able to subscribe or publish events
  /// </summary>
  [Serializable()]
  public class ActiveReadOnlyBase : ReadOnlyBase, Observer.IObserver, Observer.IObservable, Observer.ISubscriber, Observer.IPublisher, IDisposable
  {
    [NotUndoable]
    bool mDisposed;
    /// <summary>
    /// Incoming events reach only the overridable hook, and nothing is re-sent to this object's
    /// observers.
    /// </summary>
    public void Notification(Observer.EventBase evt)
    {
      OnNotification(evt);
    }
    protected virtual void OnNotification(Observer.EventBase evt)
    {
    }
    public void Register(Observer.IObserver observer)
    {
      mEventsManager.Register(observer);
    }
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
    /// <summary>
    /// Calls made on the server are stored and published when the object is deserialized on the
    /// client.
    /// </summary>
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
    /// <summary>
    /// This field is private here, so subclasses reach it only through the protected helpers.
    /// </summary>
    [NotUndoable]
    private EventsManager mEventsManager = new EventsManager();
    protected void NotifyEvent(string name, Object value)
    {
      mEventsManager.NotifyObservers(new Observer.SimpleEvent(this, name, value));
    }
    /// <summary>
    /// Subscribes this object to each AutoObserve field value.
    /// </summary>
    protected void RegisterToObjects()
    {
      mEventsManager.RegisterToObjects(this);
    }
    protected void UnregisterFromObjects()
    {
      mEventsManager.UnregisterFromObjects(this);
    }
    #region Dispose

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Cleanup runs only once; unlike the editable base, AutoDispose fields are not disposed.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!mDisposed)
      {
        // free your own resources
        if (disposing)
        {
          mEventsManager.ClearObservers();
          mEventsManager.UnregisterFromChannels(this);
          mEventsManager.UnregisterFromObjects(this);
        }
      }
      mDisposed = true;
    }
    ~ActiveReadOnlyBase()
    {
      Dispose(false);
    }

    #endregion
    protected override void Deserialized()
    {
      base.Deserialized();
      // Rebuilds client subscriptions and replays stored channel events after the base restores
      // state.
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
