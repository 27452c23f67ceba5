using System.Globalization;
using OblaVo.Bacchus.BusinessObjects.Core.ReferenceLists;
using IxteLin.Contracts.Data;

namespace IxteLin.Core.EntityTranslators.ManagedLists
{
    public partial class CustomReferenceListTranslator
    {
        /// <summary>
        /// Maps a custom reference list item as the other managed lists do; an item that is not
        /// visible is sent as archived.
        /// </summary>
        private ManagedListItem BusinessObjectToContract(ReferenceListItem refItem)
        {
            return new ManagedListItem
            {
                ID = refItem.ID,
                Name = refItem.Name,
                FullPath = refItem.FullName,
                ParentID = refItem.ParentID,
                Version = refItem.Version.ToString(CultureInfo.InvariantCulture),
                IsArchived = !refItem.IsVisible
            };
        }
    }
}
