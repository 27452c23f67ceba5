namespace OblaVo.Observer
{
    ///<summary>
    ///Constants used across the event framework.
    ///</summary>
    public class Constants{
        /// <summary>
        /// A reserved event name; publishing an event with this exact name reaches only the
        /// all-events subscribers.
        /// </summary>
        public const string CAllEvents = "___ALL_EVENTS___";
    }
}
