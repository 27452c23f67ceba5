 
/*
 * Contract for quick-adding items by type name, either from a lookup editor's new-item event or
 * manually under a parent window.
 */
using System.Windows.Forms;

using CSLA;

using DevExpress.XtraEditors;

namespace OblaVo.Bacchus.NewCommonInterfaces
{
    public interface IQuickAddController
    {

        void QuickAddItem(string itemType, NewItemEventArg e, LookUpEditBase edit);

        bool CanQuickAddItem(string itemType);

        void ManuallyQuickAddItem(string itemType, IWin32Window parent);
    }
}
