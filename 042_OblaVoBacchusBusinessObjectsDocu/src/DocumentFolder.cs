/*
 * Provides a document-specific folder built on the shared Common.Folder base. NewDocumentFolder
 * creates a folder from an ID taken from Session2.NewID and a folder type; GetDocumentFolder loads
 * one through Session2 by ID or from a data-reader row. The override hooks give the base
 * document-flavoured collections for the folder's published-to entries and for the documents it
 * holds. A new folder gets an empty published-to collection at once, and an empty
 * related-documents collection only when its type is ReadOnly. Before saving, the delayed rule
 * check looks for another DocumentFolder with the same name and folder type and flags Name if one
 * is found.
 */
using System;
using System.ComponentModel;
using SDM=OblaVo.Filters.Conditions;
using GQ = OblaVo.Bacchus.BusinessObjects.Common;
using QB = OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Documents {
    [Serializable()]
    public class DocumentFolder : OblaVo.Bacchus.BusinessObjects.Common.Folder {
        #region Constructors
        /// <summary>
        /// Private, so instances come only from the factories; every construction path, including
        /// reader-based loading, goes through RegisterToObjects.
        /// </summary>
        private DocumentFolder() {
            RegisterToObjects();
        }
        /// <summary>
        /// Used by NewDocumentFolder. The published-to collection always starts empty here, while
        /// the related-documents collection is created only for ReadOnly folders; for other types
        /// this constructor leaves mRelatedObjectsCollection unset.
        /// </summary>
        private DocumentFolder(int ID, OblaVo.Bacchus.BusinessObjects.Common.FolderType type)
            : this() {
            SetID(ID);
            InitialisePublishedToItems();
            mFolderType = type;
            if (mFolderType == Common.FolderType.ReadOnly) {
                InitialiseRelatedObjects();
            }
        }

        #endregion

        #region Initialisers


        private void InitialiseRelatedObjects() {

            mRelatedObjectsCollection = DocumentFolderDocumentCollection.NewDocumentFolderDocumentCollection();

        }

        private void InitialisePublishedToItems() {
            mPublishedToItemsCollection = DocumentFolderPublishedToItemsCollection.NewDocumentFolderPublishedToItemsCollection();
        }

        #endregion

        #region Service data methods

        // Select Properties
        public static QB.FieldCollection GetSelectProperties() {
            return Common.Folder.GetSelectProperties(typeof(DocumentFolder).Name);
        }

        #endregion

        #region Factory Methods
        /// <summary>
        /// The ID comes from Session2.NewID when the object is created, not from a saved row.
        /// </summary>
        public static DocumentFolder NewDocumentFolder(OblaVo.Bacchus.BusinessObjects.Common.FolderType type) {
            return new DocumentFolder(CSLAUtils.Session.Session2.NewID, type);
        }

        /// <summary>
        /// Asks Session2 for the object using a default criteria keyed on ID and type; the as-cast
        /// yields null if what comes back is not a DocumentFolder.
        /// </summary>
        public static DocumentFolder GetDocumentFolder(int ID) {
            return CSLAUtils.Session.Session2.Instance().GetObject(new GQ.BacchusBusinessBase2.DefaultCriteria(ID, typeof(DocumentFolder))) as DocumentFolder;
        }
        /// <summary>
        /// Builds one folder per row for DocumentFoldersList.PopulateObject, using the
        /// parameterless constructor and passing false as the second argument to the base Fetch.
        /// </summary>
        internal static DocumentFolder GetDocumentFolder(CSLA.Data.SafeDataReader reader) {
            DocumentFolder newObj = new DocumentFolder();
            newObj.Fetch(reader, false);
            return newObj;
        }
        #endregion

        #region Fetches and commits
        /// <summary>
        /// These two overrides let the base Folder load document-specific collections, each with
        /// this folder as its parent.
        /// </summary>
        protected override GQ.FolderPublishedToItemsCollection FetchPublishedToItems() {
            return DocumentFolderPublishedToItemsCollection.GetDocumentFolderPublishedToItemsCollection(this);
        }
        protected override GQ.FolderRelatedObjectsCollection FetchRelatedObjects() {
            return DocumentFolderDocumentCollection.GetDocumentFolderDocumentCollection(this);
        }


        #endregion

        #region Helpers methods
        /// <summary>
        /// Every document folder is viewable; unlike DocumentNote, no permission lookup is made.
        /// </summary>
        protected override void ApplySecurity() {
            mCanView = true;
        }

        /// <summary>
        /// The base rules run first. If Name already has a broken rule, the uniqueness query is
        /// skipped, so a bad name is not also reported as a duplicate and no count is run.
        /// Otherwise it counts DocumentFolder records that match the unique-name condition built
        /// from mName and this ID, AND have the same FolderType. The same name may therefore exist
        /// under another type. Any count above zero breaks NameNotUnique.
        /// </summary>
        protected override void CheckDelayedRules() {
            base.CheckDelayedRules();
            if (this.BrokenRules.BrokenRulesCollection.RuleListForProperty("Name").Count > 0) {
                return;
            }
            var rc = GQ.RecordsCount.GetRecordsCount(
                    new  SDM.Conjunction(
                        CommonTypes.ConditionUtils.GetUniqueNameCondition(typeof(DocumentFolder).Name, mName, ID),
                        new SDM.SimpleCondition(String.Format("{0}.FolderType", typeof(DocumentFolder).Name), SDM.Operator.Eq, (int)mFolderType)
                        ),
                typeof(DocumentFolder).Name);


            this.BrokenRules.Assert("NameNotUnique", "A Folder with this name already exists", "Name", (rc.Count > 0));

        }


        #endregion
    }

}
