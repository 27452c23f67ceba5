/*
 * Flag that LookupListCache.GetList clears when it has to queue a background fetch.
 */
namespace OblaVo.Bacchus.Core.Components
{
    public class FetchLookupListArgs
    {
        private bool mCompletedSynchronously;		

		public bool CompletedSynchronously {
			get { return mCompletedSynchronously; }
			set { mCompletedSynchronously = value; }
		}		

    }
}
