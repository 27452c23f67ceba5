namespace OblaVo.Observer
{
    ///<summary>
    ///Encapsulates a simple object to provide thread-safe
    ///event notification across threads.
    ///</summary>
    public class EventLock{
        /// <summary>
        /// One process-wide lock shared by channels, managers and the collector, so every publish
        /// and subscribe is serialized.
        /// </summary>
        protected static object mLock = new object();
        internal static object Lock{ get{ return mLock; }}
    }
}
