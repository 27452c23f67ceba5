/*
 * A filtered view over a DocumentRelatedDocumentsCollection that keeps only the items whose
 * "Relating" property equals the flag given to the constructor. It provides a typed indexer and
 * ITypedList descriptors for DocumentRelatedDocument.
 */
using System;
using System.ComponentModel;
using CSLA;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// RelatedDocumentFilteredList (Filtered CSLA Collection).<br/>
    /// Shows either the relating or the related documents of a related documents collection.
    /// </summary>
    public class RelatedDocumentFilteredList : FilterableCollectionBase, ITypedList
    {
        public RelatedDocumentFilteredList(DocumentRelatedDocumentsCollection relatedDocuments, bool relating)
            : base(relatedDocuments)
        {
            SetupFilters(relating);
        }

        private void SetupFilters(bool relating)
        {
            // With true, only items whose Relating is true stay; with false, only items whose
            // Relating is false stay.
            Filters.Add(new BooleanEqualsComparer("Relating", relating));
        }

        public DocumentRelatedDocument this[int index]
        {
            // The indexer casts with as, so an item of another type comes back as null.
            get { return List[index] as DocumentRelatedDocument; }
        }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return TypeDescriptor.GetProperties(typeof(DocumentRelatedDocument));
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return String.Empty;
        }
    }
}
