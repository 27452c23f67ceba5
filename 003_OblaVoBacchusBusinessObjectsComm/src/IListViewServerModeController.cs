/*
 * Lets a list view ask for rows to be loaded, and be told when rows load and when async loading
 * starts and ends.
 */
using System; 

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public interface IListViewServerModeController
    {
        void EnsureRowsLoaded();

        event EventHandler RowsLoaded;

        event EventHandler AsyncLoadingStarted;

        event EventHandler AsyncLoadingCompleted;
    }
}
