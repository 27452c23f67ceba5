using System;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Interface provides asynchronous behaviour to the delete status checks - this helps optimize 
    /// last minute change request checks and investigation/approval checks
    /// </summary>
    public delegate OblaVo.Bacchus.BusinessObjects.CommonTypes.IDeleteStatusCheckResult DeleteStatusCheckAsynDelegate();

    /// <summary>
    /// Delete status check that can run synchronously through StatusCheck or asynchronously. Every
    /// BeginStatusCheck call must be paired with EndStatusCheck, passing the IAsyncResult it
    /// returned, so that the asynchronous operation is cleaned up.
    /// </summary>
    public interface ISupportDeleteStatusCheck
    {
        /// <summary>
        /// Provides an asynchronous equivalent to DeleteStatusCheck()
        /// </summary>
        IAsyncResult BeginStatusCheck(AsyncCallback callback, Object state);
        CommonTypes.IDeleteStatusCheckResult StatusCheck();
        /// <summary>
        /// Ends the asynchronous execution of the StatusCheck method - this method must be
        /// invoked to ensure the the asynchornous operations are properly terminated.  Failure
        /// to invoke EndStatusCheck may result in improper cleanup of the the asynchronous operation
        /// </summary>
        /// <param name="ar">The Asynchronous result that was passed to the BeginStatusCheck's callback function</param>
        /// <returns>The return value of this method may be discarded</returns>
        CommonTypes.IDeleteStatusCheckResult EndStatusCheck(IAsyncResult ar);
    }
}
