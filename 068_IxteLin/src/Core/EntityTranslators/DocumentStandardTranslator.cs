using OblaVo.Bacchus.BusinessObjects.Documents;
using Contract = IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Maps a document's related area of standard to its contract; ID is the standard's.
    /// </summary>
    public class DocumentStandardTranslator
    {
        public static Contract.DocumentStandard ObjectToContract(DocumentRelatedStandard bo)
        {
            return new Contract.DocumentStandard
            {
                Description = bo.Description,
                DocumentID = bo.DocumentID,
                FriendlyName = bo.FriendlyName,
                ID = bo.TargetID,
                SourceID = bo.SourceID,
                StandardDescription = bo.StandardDescription,
                StandardName = bo.StandardName,
                TargetID = bo.TargetID
            };
        }
    }
}
