/*
 * Gives a business object observer and channel messaging by handing all registration and
 * publication to its own EventsManager, which queues any event raised while a notification is
 * already in progress. MarkDirtyNotify and CheckRules send property, IsValid and IsDirty events to
 * observers, and IsDirty and IsValid events from children are passed upward. Dispose tears these
 * subscriptions down, and Deserialized rebuilds the client-side ones, since observers are not
 * serialized.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Principal;

namespace CSLA
{
  /// <summary>
  /// Makes a business object able to subscribe or publish events
  /// </summary>
  [Serializable()]
  public class ActiveBusinessBase : BusinessBase, Observer.IObserver, Observer.ISubscriber, Observer.IObservable, Observer.IPublisher, IDisposable
  {
    /// <summary>
    /// Once set, later Dispose calls skip cleanup.
    /// </summary>
    [NotUndoable]
    bool mDisposed;
    /// <summary>
    /// The hook always runs first. After it, an IsDirty or IsValid event from a child held in an
    /// AutoObserve field is re-sent under the same name, carrying this object's own value.
    /// </summary>
    public void Notification(Observer.EventBase evt)
    {
      OnNotification(evt);

      if (mEventsManager.AutoObserveChild(this, evt.Source))
      {
        if ((evt as Observer.SimpleEvent).Name.Equals("IsDirty"))
        {
          NotifyEvent((evt as Observer.SimpleEvent).Name, IsDirty);
          OnIsDirtyChanged();
        }
        else if ((evt as Observer.SimpleEvent).Name.Equals("IsValid"))
        {
          NotifyEvent((evt as Observer.SimpleEvent).Name, IsValid);
        }
      }
    }
    protected virtual void OnNotification(Observer.EventBase evt)
    {
    }
    public void ChannelNotification(Observer.ChannelEvent evt)
    {
      OnChannelNotification(evt);
    }
    protected virtual void OnChannelNotification(Observer.EventBase evt)
    {
    }
    /// <summary>
    /// On the server the event is kept until client deserialization publishes it; on the client it
    /// is published at once.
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
    public void Register(Observer.IObserver observer)
    {
      mEventsManager.Register(observer);
    }
    public void Unregister(Observer.IObserver observer)
    {
      mEventsManager.Unregister(observer);
    }
    [NotUndoable]
    protected EventsManager mEventsManager = new EventsManager();
    /// <summary>
    /// The steps run in a fixed order: MarkDirty, then the rule check (which sends IsValid), then
    /// the property event, then IsDirty. For example, MarkDirtyNotify("Name", v) skips rules and
    /// sends "Name" then "IsDirty".
    /// </summary>
    protected virtual void MarkDirtyNotify(string propertyName, Object value, string ruleName)
    {
      MarkDirty();
      if (ruleName.Trim().Length > 0) CheckRules(ruleName);
      NotifyEvent(propertyName, value);
      NotifyEvent("IsDirty", IsDirty);
    }
    protected void MarkDirtyNotify(string propertyName, Object value)
    {
      MarkDirtyNotify(propertyName, value, "");
    }
    protected void MarkDirtyNotify(string propertyName)
    {
      MarkDirtyNotify(propertyName, null, "");
    }
    protected void MarkDirtyNotify()
    {
      MarkDirtyNotify("", null, "");
    }
    /// <summary>
    /// A blank name re-checks every rule, and IsValid is sent either way.
    /// </summary>
    protected void CheckRules(string ruleName)
    {
      if (ruleName.Trim().Length == 0)
        this.BrokenRules.CheckRules();
      else
        this.BrokenRules.CheckRules(ruleName);
      NotifyEvent("IsValid", IsValid);
    }
    protected void NotifyEvent(string name, Object value )
    {
      mEventsManager.NotifyObservers(new Observer.SimpleEvent(this, name, value));
    }
    protected void RegisterToObjects()
    {
      mEventsManager.RegisterToObjects(this);
      OnRegisterToObjects();
    }
    protected virtual void OnRegisterToObjects()
    {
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
    /// Only a Dispose call, not the finalizer, releases AutoDispose fields, subscriptions and
    /// observers.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!mDisposed)
      {
        // free your own resources
        if (disposing)
        {
          mEventsManager.AutoDisposeChildren(this);
          mEventsManager.UnregisterFromChannels(this);
          mEventsManager.UnregisterFromObjects(this);
          mEventsManager.ClearObservers();
        }
      }
      mDisposed = true;
    }
    ~ActiveBusinessBase()
    {
      Dispose(false);
    }
    #endregion
    /// <summary>
    /// On the client the EventsManager re-subscribes to AutoObserve children and saved channels,
    /// then replays server-stored events before the hook runs.
    /// </summary>
    protected override void Deserialized()
    {
      base.Deserialized();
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
