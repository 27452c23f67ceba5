/*
 * Holds an editable collection of DocumentType items. Every factory registers the list on the
 * "DocumentType" channel, whether it is built empty or fetched through Session2. The base class
 * loads through the overrides: GetSelectFields supplies DocumentType's column list and
 * PopulateObject builds each row with the ordinal Fetch, so the two stay aligned. Child lookups
 * filter on the parent ID path, and a parent ID of -1 matches rows whose parent is null.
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
using System.Collections;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable]
    public class DocumentTypeList : ManagedListBase
    {
        #region Factory
        public static DocumentTypeList NewDocumentTypeList()
        {
            DocumentTypeList list = new DocumentTypeList();
            list.RegisterToChannel("DocumentType");

            return list;
        }

        /// <summary>
        /// Passes a null condition, so the list is requested with no search condition.
        /// </summary>
        public static DocumentTypeList GetDocumentTypeList()
        {
            return GetDocumentTypeList(null);
        }

        public static DocumentTypeList GetDocumentTypeList(Condition searchCondition)
        {
            // The session call returns the loaded list; it is registered on the channel the same
            // way as a new one.
            DocumentTypeList list =
                Session2
                .Instance()
                .GetList(new DefaultCriteria(searchCondition, typeof(DocumentTypeList))) as DocumentTypeList;

            list.RegisterToChannel("DocumentType");

            return list;
        }

        #endregion

        #region Private Constructor
        private DocumentTypeList() { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a new DocumentType with a fresh ID; this method does not insert it into the
        /// list.
        /// </summary>
        public override ManagedListItemBase AddNew()
        {
            return DocumentType.NewDocumentType();
        }

        /// <summary>
        /// The 'as' cast yields null for an entry that is not a DocumentType.
        /// </summary>
        public DocumentType this[int index]
        {
            get { return List[index] as DocumentType; }
        }

        public void Add(DocumentType documentType)
        {
            base.Add(documentType);
        }

        public void Remove(DocumentType documentType)
        {
            base.Remove(documentType);
        }

        public Boolean Contains(DocumentType item)
        {
            return base.Contains(item);
        }
        #endregion

        #region Data Access Methods

        protected override FieldCollection GetSelectFields()
        {
            return DocumentType.GetSelectProperties();
        }

        protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            return DocumentType.GetDocumentType(reader);
        }

        /// <summary>
        /// Goes through NewDocumentTypeList, so a list created by the base is also registered on
        /// the channel.
        /// </summary>
        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewDocumentTypeList();
        }

        protected override string GetFetchContext()
        {
            return "DocumentType";
        }

        protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
        {
            return 
              GetDocumentTypeList(new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));            
        }

        /// <summary>
        /// -1 stands for no parent and filters on the parent path being null; any other ID, such as
        /// 5, filters on the parent path equal to 5.
        /// </summary>
        protected override ManagedListBase DoFetchChildren(int parentID)
        {
          if (parentID == -1)
          {
            return GetDocumentTypeList(new SimpleCondition(GetParentIDPath(), Operator.IsNull));
          }
          return GetDocumentTypeList(new SimpleCondition(GetParentIDPath(), "=", parentID));

        }


        #endregion

    }

}
