using System;

namespace OblaVo.Observer
{
    ///<summary>
    ///Simple class that contains an event's name and value and is used
    ///when an event is published in the EventChannels.
    ///</summary>
    [Serializable]
    public class ObserverEventArgs : EventArgs{
        private object mValue;
        /// <summary>
        /// The constructors overwrite this with the value passed in, which may be null.
        /// </summary>
        private string mName = string.Empty;

        ///<summary>
        ///Constructor that accepts an event name as its argument.
        ///Leaves the value unset.
        ///</summary>
        ///<param name="name">Name of the event.</param>
        public ObserverEventArgs(string name){
            mName = name;
        }

        ///<summary>
        ///Constructor that accepts an event name and event value as its arguments.
        ///</summary>
        ///<param name="name">Name of the event.</param>
        ///<param name="value">Value of the event.</param>
        public ObserverEventArgs(string name, object value){
            mName = name;
            mValue = value;
        }

        ///<summary>
        ///Name of the event.
        ///</summary>
        public string Name{
            get{ return mName; }
        }
        ///<summary>
        ///Value of the event.
        ///</summary>
        public object Value{
            get{ return mValue; }
        }

        ///<exclude/>
        ///<summary>
        ///Provides a convenient string representation of the member variables of
        ///this class.
        ///</summary>
        ///<returns>A string representation of the object.</returns>
        public override string ToString(){
            // With a null value both the value and the type name print as empty, giving "Event
            // value =  ()".
            return string.Format("Event name = {0}{1}Event value = {2} ({3})", 
                mName, Environment.NewLine,
                mValue == null ? string.Empty : mValue.ToString(),
                mValue == null ? string.Empty : mValue.GetType().FullName);
        }
    }
}
