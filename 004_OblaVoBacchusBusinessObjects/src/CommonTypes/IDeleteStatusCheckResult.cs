/*
 * Delete check outcome: whether references exist, plus which managed attachments are deletable.
 */
using System.Collections;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
    public interface IDeleteStatusCheckResult
    {
        bool HasReferences { get;}
        ArrayList DeletableManagedAttachments { get;}
    }
}
