/*
 * Copies a document-related process business object field by field into a contract Process,
 * without lookups or validation.
 */
using OblaVo.Bacchus.BusinessObjects.Documents;
using Contract = IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    public class ProcessTranslator
    {

        /// <summary>
        /// Static mapping of directly copied properties, with no translator state involved.
        /// </summary>
        public static Contract.Process ObjectToContract(DocumentRelatedProcess bo)
        {
            return new Contract.Process
            {
                Description = bo.Description,
                FriendlyName = bo.FriendlyName,
                ID = bo.ID,
                ParentID = bo.ParentID,
                ProcessDescription = bo.ProcessDescription,
                ProcessName = bo.ProcessName,
                SourceID = bo.SourceID,
                TargetID = bo.TargetID,
            };
        }

    }
}
