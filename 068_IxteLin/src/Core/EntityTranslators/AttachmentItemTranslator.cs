/*
 * Converts attachment items from either the Core or the Common business-object namespace into the
 * one AttachmentItem contract, using two overloads with identical mappings.
 */
namespace IxteLin.Core.EntityTranslators
{
    public class AttachmentItemTranslator
    {
        /// <summary>
        /// Copies the paths, name, size and index flag, and carries ModifiedDateTime over as
        /// ModifiedDate; IsURL true gives the Url type and false gives File.
        /// </summary>
        internal static Contracts.Data.AttachmentItem ObjectToContract(OblaVo.Bacchus.BusinessObjects.Core.AttachmentItem from)
        {
            return new Contracts.Data.AttachmentItem
                   {
                       AbsolutePath = from.AbsolutePath,
                       DisplayFileName = from.DisplayFileName,
                       FileSize = from.FileSize,
                       IsIndex = from.IsIndex,
                       ModifiedDate = from.ModifiedDateTime,
                       RelativePath = from.RelativePath,
                       AttachmentType = from.IsURL ? Contracts.Data.AttachmentItemType.Url : Contracts.Data.AttachmentItemType.File
                   };
        }

        /// <summary>
        /// Same mapping for the Common type; a change to one overload must be made in the other
        /// too, or the two sources will yield different contracts.
        /// </summary>
        internal static Contracts.Data.AttachmentItem ObjectToContract(OblaVo.Bacchus.BusinessObjects.Common.AttachmentItem from)
        {
            return new Contracts.Data.AttachmentItem
                   {
                       AbsolutePath = from.AbsolutePath,
                       DisplayFileName = from.DisplayFileName,
                       FileSize = from.FileSize,
                       IsIndex = from.IsIndex,
                       ModifiedDate = from.ModifiedDateTime,
                       RelativePath = from.RelativePath,
                       AttachmentType = from.IsURL ? Contracts.Data.AttachmentItemType.Url : Contracts.Data.AttachmentItemType.File
                   };
        }
    }
}
