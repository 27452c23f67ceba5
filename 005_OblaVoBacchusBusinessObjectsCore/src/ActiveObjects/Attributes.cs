using System;
using OblaVo.Observer;

namespace OblaVo.ActiveObjects
{
    /// <summary>
    /// On a field: RegisterAndSubscribe makes the object an observer of the value held in the field,
    /// for the named event (all events by default), and Dispose disposes that value.
    /// On a list class: the list observes each of its items.
    /// The object then hears those events in OnNotification.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, Inherited = true)]
    public class RegisterAttribute : Attribute
    {
        private string mEventName;

        public RegisterAttribute() : this(Constants.CAllEvents)
        {
        }

        public RegisterAttribute(string eventName)
        {
            mEventName = eventName;
        }

        public string EventName
        {
            get { return mEventName; }
        }
    }

    /// <summary>
    /// As Register, and the observing object also passes on to its own observers the IsDirty and
    /// IsValid events of what it observes, carrying its own IsDirty or IsValid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field, Inherited = true)]
    public class RegisterNotifyAttribute : RegisterAttribute
    {
        public RegisterNotifyAttribute() : base()
        {
        }

        public RegisterNotifyAttribute(string eventName) : base(eventName)
        {
        }
    }

    /// <summary>
    /// On a class: RegisterAndSubscribe subscribes the object to the named channels (several names
    /// separated by commas, or the name of a type) and hands their events to OnChannelNotification.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class SubscribeAttribute : Attribute
    {
        private string[] mChannels;

        public SubscribeAttribute(string channels)
        {
            mChannels = channels.Split(',');
            for (int i = 0; i < mChannels.Length; i++)
                mChannels[i] = mChannels[i].Trim();
        }

        public SubscribeAttribute(Type type)
        {
            mChannels = new string[] { type.Name };
        }

        public string[] Channels
        {
            get { return mChannels; }
        }
    }
}
