using OblaVo.Bacchus.BusinessObjects.Occurrences;
using Contract = IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Maps an incident classification to its contract: the list it comes from, its display
    /// name (code and leaf) and the path above the leaf.
    /// </summary>
    public class ClassificationTranslator
    {
        public static Contract.Classification ObjectToContract(OccurrenceIncidentClassification bo)
        {
            return new Contract.Classification
            {
                ListName = bo.ListName,
                DisplayValue = bo.FriendlyName,
                ClassificationPath = bo.ClassificationPath
            };
        }
    }
}
