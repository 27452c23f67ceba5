/*
 * Turns a document–area-of-standard link into a DocumentStandard contract. The document supplies
 * DocumentID and SourceID, and the area supplies ID and TargetID. The area's calculated path fills
 * all three descriptive fields.
 */
using IxteLin.Contracts.Data;
using IxteLin.Core.XpoEntity.Documents;

namespace IxteLin.Core.XpoEntityTranslators
{
    public class DocumentStandardTranslator
    {
        public static DocumentStandard ObjectToContract(DocumentAreaOfStandard xpoStandard)
        {
            DocumentStandard contract = new DocumentStandard
            {
                Description = xpoStandard.AreaOfStandard.CalculatedPath,
                DocumentID = xpoStandard.Document.ID,
                FriendlyName = xpoStandard.AreaOfStandard.CalculatedPath,
                ID = xpoStandard.AreaOfStandard.ID,
                SourceID = xpoStandard.Document.ID,
                StandardDescription = xpoStandard.AreaOfStandard.CalculatedPath,
                StandardName = xpoStandard.AreaOfStandard.Name,
                TargetID = xpoStandard.AreaOfStandard.ID
            };

            return contract;
        }
    }
}
