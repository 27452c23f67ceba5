using OblaVo.Bacchus.BusinessObjects.Common;
using Contract = IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators
{
    /// <summary>
    /// Maps the status of a linked document revision to its contract, field for field.
    /// </summary>
    public class DocumentRevisionStatusTranslator
    {
        /// <summary>
        /// Keep this field list in step with the overload below. Both overloads must fill the same
        /// contract fields, so a field added to one belongs in the other.
        /// </summary>
        public static Contract.DocumentRevisionStatus ObjectToContract(DocumentRevisionStatus bo)
        {
            return new Contract.DocumentRevisionStatus
            {
                ActiveRevCanViewFile = bo.ActiveRevCanViewFile,
                ActiveRevisionID = bo.ActiveRevisionID,
                ActiveRevName = bo.ActiveRevName,
                ActiveRevPath = bo.ActiveRevPath,
                ActiveRevReference = bo.ActiveRevReference,
                ActiveRevTitle = bo.ActiveRevTitle,
                CanViewFile = bo.CanViewFile,
                CurrentRevisionReference = bo.CurrentRevisionReference,
                ID = bo.ID
            };
        }

        /// <summary>
        /// The same mapping for the status type of the newer business objects.
        /// </summary>
        public static Contract.DocumentRevisionStatus ObjectToContract(OblaVo.Bacchus.BusinessObjects.Core.ReferencedDocumentRevisionStatus bo)
        {
            // The body repeats the overload above because the parameter type differs. bo must not
            // be null in either overload.
            return new Contract.DocumentRevisionStatus
            {
                ActiveRevCanViewFile = bo.ActiveRevCanViewFile,
                ActiveRevisionID = bo.ActiveRevisionID,
                ActiveRevName = bo.ActiveRevName,
                ActiveRevPath = bo.ActiveRevPath,
                ActiveRevReference = bo.ActiveRevReference,
                ActiveRevTitle = bo.ActiveRevTitle,
                CanViewFile = bo.CanViewFile,
                CurrentRevisionReference = bo.CurrentRevisionReference,
                ID = bo.ID
            };
        }
    }
}
