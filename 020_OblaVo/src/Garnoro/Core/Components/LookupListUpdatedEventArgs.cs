/*
 * Names the cached list whose background fetch just finished, successfully or not.
 */
namespace OblaVo.Bacchus.Core.Components
{
	public class LookupListUpdatedEventArgs
    {
		public string ListName
        {
			get; set;
		}
	}
}
