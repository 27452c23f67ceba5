/*
 * Shows, updates and closes a wait screen with a caption and a description.
 */
namespace OblaVo.Bacchus.BusinessObjects.Common
{
	public interface ISupportWaitScreen
	{
		void ShowWait( string caption, string description );
		void UpdateDescription( string description );
		void CloseWait();
	}
}
