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
    /// DocumentUserDefinedField3LookupList (read only list).<br/>
    /// This is a generated <see cref="DocumentUserDefinedField3LookupList">DocumentUserDefinedField3LookupList</see> business object.
    /// </summary>
	/// <remarks>
	/// This class is not intended to be used when retrieving lists for editing, as the underlying data may be changed by another user.
	/// Editing should be done using a list of editable objects, e.g. List<DocumentUserDefinedField3>.
	/// </remarks>
    [Serializable()]
	public class DocumentUserDefinedField3LookupList : BacchusLookupCollectionBase
	{
		#region Private Constructor

        /// <summary>
        /// Private so that every instance comes from a factory method, which also registers it on
        /// the "DocumentUserDefinedField3" channel.
        /// </summary>
        private DocumentUserDefinedField3LookupList()
		{ 
			/* Require use of factory method */ 
		}
		#endregion

		#region Properties

        /// <summary>
        /// Gets the DocumentUserDefinedField3 item of the <see cref="DocumentUserDefinedField3LookupList">DocumentUserDefinedField3LookupList</see> collection, based on its index.
        /// </summary>
        /// <param name="index">The zero-based index of the <see cref="RODocumentUserDefinedField3">DocumentUserDefinedField3</see> item to be retrieved.</param>
        /// <returns>The DocumentUserDefinedField3 item at the desired index.</returns>
        public RODocumentUserDefinedField3 this[int index] 
        { 
            // The "as" cast returns null, not an exception, if the slot holds an item of another
            // type; an out-of-range index still throws.
            get { return List[index] as RODocumentUserDefinedField3; } 
        }

		#endregion

		#region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="DocumentUserDefinedField3LookupList">DocumentUserDefinedField3LookupList</see> collection.
        /// </summary>
        /// <returns>A reference to the created <see cref="DocumentUserDefinedField3LookupList">DocumentUserDefinedField3LookupList</see> collection.</returns>
        public static DocumentUserDefinedField3LookupList NewDocumentUserDefinedField3LookupList()
        {
            // A new list is empty and is only registered to the channel; nothing is fetched.
            var returnValue = new DocumentUserDefinedField3LookupList();
            returnValue.RegisterToChannel("DocumentUserDefinedField3");
            return returnValue;
        }

        /// <summary>
        /// Factory method. Loads a <see cref="DocumentUserDefinedField3LookupList">DocumentUserDefinedField3LookupList</see> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="DocumentUserDefinedField3LookupList">DocumentUserDefinedField3LookupList</see> collection.</returns>
        public static DocumentUserDefinedField3LookupList GetDocumentUserDefinedField3LookupList()
        {
            // The session result is cast with "as", so a null or differently typed result leaves
            // returnValue null and the next line throws.
            DocumentUserDefinedField3LookupList returnValue = Session2.Instance().GetList(new DefaultCriteria(typeof(DocumentUserDefinedField3LookupList))) as DocumentUserDefinedField3LookupList;
            // Every factory registers on the same channel name, so lists from any factory are
            // registered on that same channel.
            returnValue.RegisterToChannel("DocumentUserDefinedField3");
            return returnValue;
        }
        
        /// <summary>
        /// Factory method. Loads a <see cref="DocumentUserDefinedField3LookupList">DocumentUserDefinedField3LookupList</see> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="DocumentUserDefinedField3LookupList">DocumentUserDefinedField3LookupList</see> collection.</returns>
        public static DocumentUserDefinedField3LookupList GetDocumentUserDefinedField3LookupList(Condition condition)
        {
            // Uses DynamicCriteria with the caller's condition instead of DefaultCriteria, so the
            // fetch is restricted by that condition.
            DocumentUserDefinedField3LookupList returnValue = Session2.Instance().GetList(new DynamicCriteria(condition, typeof(DocumentUserDefinedField3LookupList))) as DocumentUserDefinedField3LookupList;
            returnValue.RegisterToChannel("DocumentUserDefinedField3");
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
            // The select fields come from the read-only item, so the columns fetched match what
            // GetRODocumentUserDefinedField3 reads.
            return RODocumentUserDefinedField3.GetSelectProperties();
        }

        /// <summary>
        /// Implements type specific population of the object
        /// </summary>
        /// <param name="reader">The reader</param>
        /// <param name="textBased">Whether the fields are read by name</param>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            // textBased is passed through unchanged, so columns are read by name when true and by
            // position when false.
            return RODocumentUserDefinedField3.GetRODocumentUserDefinedField3(reader, textBased);
        }

        /// <summary>
        /// Returns the fetch context for context-based security purposes
        /// </summary>
        protected override string FetchContext
        {
            // This context string matches the channel name used by the factories.
            get { return "DocumentUserDefinedField3"; }
        }

        /// <summary>
        /// Name of the stored procedure that selects the rows for this list.
        /// </summary>
        protected override string FetchSprocName
        {
            get { return "SelectDocumentUserDefinedField3s"; }
        }

        #endregion

        #region Common Overrides

        /// <summary>
        /// Builds the read-only form of an updated editable DocumentUserDefinedField3; any other
        /// object type yields null.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            if (updatedObject is DocumentUserDefinedField3) return RODocumentUserDefinedField3.NewRODocumentUserDefinedField3(updatedObject as DocumentUserDefinedField3);
            return null;
        }
 
        #endregion

	}
}
