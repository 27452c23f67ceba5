/*
 * Provides a read-only lookup list of RODocumentType items loaded through Session2, either in full
 * or filtered by a condition wrapped in DynamicCriteria. Each factory registers the list on the
 * "DocumentType" channel. The base collection relies on the overrides to get columns from
 * RODocumentType, to name the "SelectDocumentTypes" procedure, and to build read-only entries from
 * rows or from an updated DocumentType.
 */
using System;
using System.Data.SqlClient;

using Observer;
using CSLA;
using CSLA.Core;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class DocumentTypeLookupList : BacchusLookupCollectionBase
    {
        // Private Constructor
        private DocumentTypeLookupList() { }

        /// <summary>
        /// Entries that are not RODocumentType come back as null from the 'as' cast.
        /// </summary>
        public RODocumentType this[int index]
        {
            get { return List[index] as RODocumentType; }
        }

        #region Factory

        // New Factory
        public static DocumentTypeLookupList NewDocumentTypeLookupList()
        {
            DocumentTypeLookupList list = new DocumentTypeLookupList();
            list.RegisterToChannel("DocumentType");

            return list;
        }

        // Get Factory
        public static DocumentTypeLookupList GetDocumentTypeLookupList()
        {
            DocumentTypeLookupList list = Session2.Instance().GetList(new DefaultCriteria(typeof(DocumentTypeLookupList))) as DocumentTypeLookupList;
            list.RegisterToChannel("DocumentType");

            return list;
        }

        // Get Factory
        public static DocumentTypeLookupList GetDocumentTypeLookupList(Condition condition)
        {
            // Unlike the parameterless overload, the condition goes in a DynamicCriteria rather
            // than a DefaultCriteria.
            DocumentTypeLookupList list = Session2.Instance().GetList(new DynamicCriteria(condition, typeof(DocumentTypeLookupList))) as DocumentTypeLookupList;
            list.RegisterToChannel("DocumentType");

            return list;
        }

        #endregion

        #region Protected Methods

        protected override FieldCollection GetSelectFields()
        {
            return RODocumentType.GetSelectProperties();
        }

        /// <summary>
        /// textBased is passed through unchanged, so RODocumentType reads each row by name or by
        /// position as the base requests.
        /// </summary>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, Boolean textBased)
        {
            return RODocumentType.GetRODocumentType(reader, textBased);
        }

        protected override string FetchContext
        {
            get { return "DocumentType"; }
        }

        protected override string FetchSprocName
        {
          get { return "SelectDocumentTypes"; }
        }

        /// <summary>
        /// Builds the read-only form of an updated DocumentType; any other updated object yields
        /// null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is DocumentType)
            {
                return RODocumentType.NewRODocumentType(updatedObject as DocumentType);
            }

            return null;
        }

        #endregion

    }
}
