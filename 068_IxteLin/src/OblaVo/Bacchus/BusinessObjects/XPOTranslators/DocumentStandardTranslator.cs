using OblaVo.Bacchus.BusinessObjects.XPO.Documents;
using OblaVo.Bacchus.Xpo.Common;
using IxteLin.Contracts.Data;

namespace OblaVo.Bacchus.BusinessObjects.XPOTranslators
{
    public class DocumentStandardTranslator
    {
        /// <summary>
        /// Maps a document-to-standard link. Both AreaOfStandard and Document are dereferenced
        /// unguarded. ID and TargetID carry the standard ID, SourceID the document ID, and all
        /// description fields the standard's calculated path.
        /// </summary>
        public static DocumentStandard ObjectToContract(DocumentAreaOfStandard xpoStandard)
        {
            var standard = new DocumentStandard
                {
                    Description = xpoStandard.AreaOfStandard.CalculatedPath,
                    DocumentID = (int)xpoStandard.Document.ID,
                    FriendlyName = xpoStandard.AreaOfStandard.CalculatedPath,
                    ID = (int)xpoStandard.AreaOfStandard.ID,
                    SourceID = (int)xpoStandard.Document.ID,
                    StandardDescription = xpoStandard.AreaOfStandard.CalculatedPath,
                    StandardName = xpoStandard.AreaOfStandard.Name,
                    TargetID = (int)xpoStandard.AreaOfStandard.ID
                };
            return standard;
        }
    }
}
