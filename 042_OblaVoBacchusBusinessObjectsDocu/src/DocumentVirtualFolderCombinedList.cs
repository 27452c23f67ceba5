using System;
using System.Data;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Folder list that merges document folders and change request folders into one virtual folder
	/// tree.
	/// </summary>
	[Serializable()]
    public class DocumentVirtualFolderCombinedList : FolderObjectsList
	{
        /// <summary>
        /// Selects which folder type the next query fetches and populates; it defaults to Document.
        /// </summary>
        enum DocumentVirtualFolderType { Document, ChangeRequest }
        DocumentVirtualFolderType mCurrentFolderType;

		private DocumentVirtualFolderCombinedList()
		{ 
			/* Require use of factory method */ 
		}

		public Folder this[int index]
		{
			get { return List[index] as Folder; }
		}

        public static DocumentVirtualFolderCombinedList NewDocumentVirtualFolderCombinedList()
		{
            DocumentVirtualFolderCombinedList returnValue = new DocumentVirtualFolderCombinedList();
            // All factories set the folder type themselves, because the value is not carried
            // through the session fetch.
            returnValue.mFolderType = FolderType.DocumentVirtualFolder;
            // The new list registers on both channels, as the fetched list does.
            returnValue.RegisterToChannel("DocumentFolder");
            returnValue.RegisterToChannel("ChangeRequestFolder");
            return returnValue;
		}

        public static DocumentVirtualFolderCombinedList GetDocumentVirtualFolderCombinedList(FolderType type)
		{
            DocumentVirtualFolderCombinedList returnValue = Session2.Instance().GetList(new FolderCriteria(type, new SimpleCondition(), typeof(DocumentVirtualFolderCombinedList))) as DocumentVirtualFolderCombinedList;
            returnValue.mFolderType = FolderType.DocumentVirtualFolder;
            returnValue.RegisterToChannel("DocumentFolder");
            returnValue.RegisterToChannel("ChangeRequestFolder");
            return returnValue;
		}

        public static IAsyncResult BeginGetList(AsyncCallback callback, object state)
        {
            return Session2.Instance().BeginGetList(new FolderCriteria(FolderType.DocumentVirtualFolder, new SimpleCondition(), typeof(DocumentVirtualFolderCombinedList)), callback, state);
        }

        public static DocumentVirtualFolderCombinedList EndGetList(IAsyncResult ar)
        {
            // A direct cast is used here, so an unexpected result throws InvalidCastException
            // instead of returning null.
            var returnValue = (DocumentVirtualFolderCombinedList)Session2.Instance().EndGetList(ar);
            returnValue.mFolderType = FolderType.DocumentVirtualFolder;
            returnValue.RegisterToChannel("DocumentFolder");
            returnValue.RegisterToChannel("ChangeRequestFolder");
            return returnValue;
        }

        /// <summary>
        /// Performs the query against the database
        /// </summary>
        /// <param name="conn">Open IDbConnection to be used</param>
        /// <param name="crit">Search Criteria</param>
        protected override void Fetch(IDbConnection conn, DefaultCriteria crit)
        {
            //Fetching the virtual folder has to be done in a different way because we are combining two folder types.
            //Therefore we do the fetch twice, once for each folder type, with the condition rebuilt from the original one.
            var savedCondition = crit.SearchCondition.Clone();//clone the crit.SearchCondition

            // One helper is shared by both queries so they run on the same open connection.
            var currentDBHelper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(Provider);
            var folderCriteria = crit as FolderCriteria;

            //First fetch the document folders.
            var condition = UpdateCriteria(savedCondition, FolderType.DocumentVirtualFolder, GetCurrentFolderTypeName());
            // The condition is rebuilt from the saved clone each time, so the second query never
            // adds on to the first one's changes.
            folderCriteria.UpdateCondition(condition);
            DoRunFetchQuery(conn, folderCriteria, currentDBHelper);

            // Must be set before the second query: GetSelectFields, PopulateObject and
            // GetFetchContext all switch on this field, so both query results go into the same
            // list.
            mCurrentFolderType =  DocumentVirtualFolderType.ChangeRequest;
            condition = UpdateCriteria(savedCondition, FolderType.DocumentVirtualFolder, GetCurrentFolderTypeName());
            folderCriteria.UpdateCondition(condition);
            DoRunFetchQuery(conn, folderCriteria, currentDBHelper);
        }

        private string GetCurrentFolderTypeName()
        {
            // The type name is passed to UpdateCriteria to rebuild the condition for the current
            // folder type.
            if (mCurrentFolderType == DocumentVirtualFolderType.Document) return typeof(DocumentFolder).Name;
            return typeof(ChangeRequestFolder).Name;
        }

        /// <summary>
        /// Gets the fields to be retrieved in the SELECT statement
        /// </summary>
        /// <returns>FieldCollection containing the names of the fields in the CSLA object</returns>
        protected override FieldCollection GetSelectFields()
        {
            if (mCurrentFolderType == DocumentVirtualFolderType.Document)
                return DocumentFolder.GetSelectProperties();
            return ChangeRequestFolder.GetSelectProperties();
        }
		
        /// <summary>
        /// Populates the children of the collection
        /// </summary>
        /// <param name="reader">The data reader</param>
        /// <returns>The currently fetched child collection item</returns>
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
            if (mCurrentFolderType == DocumentVirtualFolderType.Document)
                return DocumentFolder.GetDocumentFolder(reader);
            return ChangeRequestFolder.GetChangeRequestFolder(reader);
		}
		
        protected override BacchusRootCollectionBase2 GetNewList()
		{
			// A direct constructor is used, so the new list has no folder type set and no channel
			// registration.
			return new DocumentVirtualFolderCombinedList();
		}

        /// <summary>
        /// Returns the fetch context for context-based security purposes
        /// </summary>
        protected override string GetFetchContext()
        {
            if (mCurrentFolderType == DocumentVirtualFolderType.Document)
                return "DocumentFolder";
            return "ChangeRequestFolder";
        }
	}
}
