using System;

namespace OblaVo.Observer
{
    #region delegates
    ///<summary>
    /// Delegate to pass to the internal Weak Multicast Delegates, inside the
    /// WeakEventManager for notification of the event. This is the handler
    /// that is eventually called when an event triggers.
    ///</summary>
    public delegate void ChannelNotificationHandler(IPublisher sender, string channelName, ObserverEventArgs e);
    ///<summary>
    /// Delegate for Notification of the event. This is the handler
    /// that is eventually called when an event triggers.
    ///</summary>
    public delegate void ObserverNotificationHandler(IObservable sender, ObserverEventArgs e);
    #endregion


    ///<summary>
    ///Encapsulates an executable command.
    ///</summary>
    public interface ICommand{
        ///<summary>
        ///Executes the command.
        ///</summary>
        void Execute();
    }


    #region observer
    /// <summary>
    /// This interface is the subject of the Observer Pattern.
    /// The surface contract of the interface is that subject classes
    /// allow observers to register, unregister and retrieve information
    /// about and notifications for specific events.
    /// </summary>
    public interface IObservable{
        //Registration methods
        //------------------------------
        ///<summary>
        ///For observers that wish to receive all the events of this
        ///channel. Automatically monitors the "All Events" type of event handling.
        ///</summary>
        ///<param name="observer">IObserver to register.</param>
        void Register(IObserver observer);
        ///<summary>
        ///For subscribing to notifications for specific events.
        ///</summary>
        ///<param name="observer">IObserver to register.</param>
        ///<param name="eventNames">The labels used for the events to register for.</param>
        void Register(IObserver observer, params string[] eventNames);


        //Unregistration methods
        //------------------------------
        ///<summary>
        ///For unregistering an observer for all event notifications.
        ///</summary>
        ///<param name="observer">IObserver to unregister.</param>
        void Unregister(IObserver observer);
        ///<summary>
        ///For unregistering an observer for specific event notifications.
        ///</summary>
        ///<param name="observer">IObserver to unregister.</param>
        ///<param name="eventNames">The labels used for the events to unregister for.</param>
        void Unregister(IObserver observer, params string[] eventNames);


        //Utility methods
        //------------------------------
        ///<summary>
        /// Utility method that can be used to determine if a
        /// particular observer is registered with the observable.
        /// </summary>
        ///<param name="observer">This parameter is the IObserver
        /// that will be used in the comparison.</param>
        ///<returns>True if the IObserver is registered,
        ///false if not.</returns>
        bool ContainsObserver(IObserver observer);
        ///<summary>
        /// Utility method that can be used to determine if a
        /// particular observer is registered with the observable.
        /// </summary>
        ///<param name="observer">This parameter is the IObserver
        /// that will be used in the comparison.</param>
        ///<param name="eventName">The event name to search the observers for.</param>
        ///<returns>True if the IObserver is registered
        /// for this event name, false if not.</returns>
        bool ContainsObserver(IObserver observer, string eventName);
    }
    ///<summary>
    /// This is the "Observer" component of the Observer
    /// Pattern.
    /// </summary>
    public interface IObserver{
        ///<summary>
        /// This defines the method that all observers
        /// must implement to receive notifications. We still need
        /// sender information as well as the actual argument change
        /// event.
        /// </summary>
        ///<param name="sender">Concrete subject in the architecture.</param>
        ///<param name="e">ObserverEventArgs</param>
        void Notification(IObservable sender, ObserverEventArgs e);
    }
    #endregion


    #region publish subscribe interfaces
    ///<summary>
    ///Publisher must implement this interface to be able to publish
    ///events to any channels through EventChannels.
    ///</summary>
    public interface IPublisher{
    }


    ///<summary>
    ///Subscriber must implement this interface to be able to register
    ///to any channels.
    ///</summary>
    public interface ISubscriber{
        ///<summary>
        ///Contract that all subscribers to any channels must follow.
        ///</summary>
        ///<param name="sender">IPublisher object which is registering
        ///a new event.</param>
        ///<param name="channelName">Channel that is publishing the event.</param>
        ///<param name="e">ObserverEventArgs class contain the event information.</param>
        void ChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e);
    }


    ///<summary>
    ///This interface defines a subscriber that handles its own
    ///subscribing and unsubscribing to channels.
    ///</summary>
    public interface ISafeSubscriber{
        ///<summary>
        ///Subscribing to all events style.
        ///</summary>
        ///<param name="channelName">Name of the channel subscribing to.</param>
        void SafeSubscribe(string channelName);
        ///<summary>
        ///Subscribing to event names style.
        ///</summary>
        ///<param name="channelName">Name of the channel subscribing to.</param>
        ///<param name="eventNames">List of event names to be notified about.</param>
        void SafeSubscribe(string channelName, params string[] eventNames);


        ///<summary>
        ///Unregistration from all events style.
        ///</summary>
        ///<param name="channelName">Name of the channel to unsubscribe from.</param>
        void SafeUnsubscribe(string channelName);
        ///<summary>
        ///Unregistration from named events style.
        ///</summary>
        ///<param name="channelName">Name of the channel to unsubscribe from.</param>
        ///<param name="eventNames">List of event names to unsubscribe from.</param>
        void SafeUnsubscribe(string channelName, params string[] eventNames);
    }
    #endregion
}
