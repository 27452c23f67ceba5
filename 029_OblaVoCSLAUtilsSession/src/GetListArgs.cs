/*
 * Holds the ListFetchedEventHandler to invoke when a list fetch finishes, plus a flag that records
 * whether that fetch completed synchronously.
 */
namespace OblaVo.CSLAUtils.Session {
	public class GetListArgs {
        private bool mCompletedSynchronously;
        private ListFetchedEventHandler mCompleteCallback;

        /// <summary>
        /// The callback is fixed at construction; only CompletedSynchronously can change later.
        /// </summary>
        public GetListArgs(ListFetchedEventHandler completeCallback) {
            mCompleteCallback = completeCallback;
        }
        /// <summary>
        /// Completed synchronously
        /// </summary>
        public bool CompletedSynchronously {
            get { return mCompletedSynchronously; }
            set { mCompletedSynchronously = value; }
        }
        /// <summary>
        /// Gets the complete callback delegate
        /// </summary>
        public ListFetchedEventHandler CompleteCallback {
            get { return mCompleteCallback; }
        }
    }
}
