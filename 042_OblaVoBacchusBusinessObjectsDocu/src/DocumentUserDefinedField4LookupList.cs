using System;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using System.Collections.Generic;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    /// <summary>
    /// DocumentUserDefinedField4LookupList (read only list).<br/>
    /// This is a generated <see cref="DocumentUserDefinedField4LookupList">DocumentUserDefinedField4LookupList</see> business object.
    /// </summary>
	/// <remarks>
	/// This class is not intended to be used when retrieving lists for editing, as the underlying data may be changed by another user.
	/// Editing should be done using a list of editable objects, e.g. List<DocumentUserDefinedField4>.
	/// </remarks>
    [Serializable()]
	public class DocumentUserDefinedField4LookupList : BacchusLookupCollectionBase
	{
		#region Private Constructor

        private DocumentUserDefinedField4LookupList()
		{ 
			/* Require use of factory method */ 
		}
		#endregion

		#region Properties

        /// <summary>
        /// Gets the DocumentUserDefinedField4 item of the <see cref="DocumentUserDefinedField4LookupList">DocumentUserDefinedField4LookupList</see> collection, based on its index.
        /// </summary>
        /// <param name="index">The zero-based index of the <see cref="RODocumentUserDefinedField4">DocumentUserDefinedField4</see> item to be retrieved.</param>
        /// <returns>The DocumentUserDefinedField4 item at the desired index.</returns>
        public RODocumentUserDefinedField4 this[int index] 
        { 
            get { return List[index] as RODocumentUserDefinedField4; } 
        }

		#endregion

		#region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="DocumentUserDefinedField4LookupList">DocumentUserDefinedField4LookupList</see> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="DocumentUserDefinedField4LookupList">DocumentUserDefinedField4LookupList</see> collection.</returns>
        public static DocumentUserDefinedField4LookupList NewDocumentUserDefinedField4LookupList()
        {
            var returnValue = new DocumentUserDefinedField4LookupList();
            returnValue.RegisterToChannel("DocumentUserDefinedField4");
            return returnValue;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="DocumentUserDefinedField4LookupList">DocumentUserDefinedField4LookupList</see> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="DocumentUserDefinedField4LookupList">DocumentUserDefinedField4LookupList</see> collection.</returns>
        public static DocumentUserDefinedField4LookupList GetDocumentUserDefinedField4LookupList()
        {
            DocumentUserDefinedField4LookupList returnValue = Session2.Instance().GetList(new DefaultCriteria(typeof(DocumentUserDefinedField4LookupList))) as DocumentUserDefinedField4LookupList;
            returnValue.RegisterToChannel("DocumentUserDefinedField4");
            return returnValue;
        }
        
        /// <summary>
        /// Factory method. Loads a <see cref="DocumentUserDefinedField4LookupList">DocumentUserDefinedField4LookupList</see> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="DocumentUserDefinedField4LookupList">DocumentUserDefinedField4LookupList</see> collection.</returns>
        public static DocumentUserDefinedField4LookupList GetDocumentUserDefinedField4LookupList(Condition condition)
        {
            DocumentUserDefinedField4LookupList returnValue = Session2.Instance().GetList(new DynamicCriteria(condition, typeof(DocumentUserDefinedField4LookupList))) as DocumentUserDefinedField4LookupList;
            returnValue.RegisterToChannel("DocumentUserDefinedField4");
            return returnValue;
        }

		#endregion

        #region SQL

        /// <summary>
        /// Gets the fields to be retrieved in the SELECT statement
        /// </summary>
        /// <returns>FieldCollection containing the names of the fields in the CSLA object</returns>
        protected override FieldCollection GetSelectFields()
        {
            return RODocumentUserDefinedField4.GetSelectProperties();
        }

        /// <summary>
        /// Implements type specific population of the object
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <param name="textBased">Whether the fields are read by name</param>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return RODocumentUserDefinedField4.GetRODocumentUserDefinedField4(reader, textBased);
        }

        /// <summary>
        /// Returns the fetch context for context-based security purposes
        /// </summary>
        protected override string FetchContext
        {
            get { return "DocumentUserDefinedField4"; }
        }

        protected override string FetchSprocName
        {
            get { return "SelectDocumentUserDefinedField4s"; }
        }

        #endregion

        #region Common Overrides

        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is DocumentUserDefinedField4) return RODocumentUserDefinedField4.NewRODocumentUserDefinedField4(updatedObject as DocumentUserDefinedField4);
            return null;
        }
 
        #endregion

	}
}
