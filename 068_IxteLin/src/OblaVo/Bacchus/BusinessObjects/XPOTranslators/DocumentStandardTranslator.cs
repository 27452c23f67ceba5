/*
 * Builds a DocumentStandard contract from a document's link to an area of standard, with the
 * document as source and the area as target.
 */
using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class DocumentStandardTranslator
    {
        public static DocumentStandard ObjectToContract(DocumentAreaOfStandard xpoStandard)
        {
            // AreaOfStandard and Document are read without null checks, and CalculatedPath fills
            // all three description fields.
            var standard = new DocumentStandard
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
            return standard;
        }
    }
}
