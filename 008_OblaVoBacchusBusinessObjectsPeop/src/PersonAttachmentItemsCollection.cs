/*
 * Holds the file items of one person attachment in a child list that can be sorted and searched.
 * The list is filled from a stored procedure keyed by the attachment ID and grows through both
 * typed and base-type add methods. Loading starts with Session2.GetList and a Criteria carrying
 * the parent ID. DataPortal_Fetch takes that ID to the private Fetch, which reads one item per row
 * and then calls CalculateChecksum. Membership and removal by item or ID scan List one entry at a
 * time, and the deleted checks scan deletedList instead.
 */
using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People {
    /// <summary>
    /// Person Attachment Item Collection business object (editable child object).
    /// </summary>
    [Serializable()]
    public class PersonAttachmentItemsCollection : AttachmentItemsCollection {

        #region Constructors

        /// <summary>
        /// AllowSort and AllowFind are turned on, and MarkAsChild makes the list a child saved
        /// through its attachment.
        /// </summary>
        private PersonAttachmentItemsCollection() {
            this.AllowSort = true;
            this.AllowFind = true;
            this.MarkAsChild();
        }

        #endregion

        #region Indexers

        public PersonAttachmentItem this[int index] {
            get { return (List[index] as PersonAttachmentItem); }
        }

        #endregion

        #region Collection Methods

        /// <summary>
        /// An item already present, as judged by Contains through Equals, is not added again, so
        /// adding it twice leaves one entry.
        /// </summary>
        public void Add( PersonAttachmentItem item )
        {
            if ( !Contains( item ) )
            {
                List.Add( item );
            }
        }

        public PersonAttachmentItem AddNewPersonAttachment() {
            return AddNewPersonAttachment(string.Empty, string.Empty);
        }

        public PersonAttachmentItem AddNewPersonAttachment(string AttachmentText) {
            return AddNewPersonAttachment(string.Empty, AttachmentText);
        }

        /// <summary>
        /// Both shorter overloads end here, where a new item with a fresh session ID is created and
        /// added through the duplicate-checking Add.
        /// </summary>
        public PersonAttachmentItem AddNewPersonAttachment(string AttachmentSubject, string AttachmentText) {
            PersonAttachmentItem newPersonAttachment = PersonAttachmentItem.NewPersonAttachmentItem();
            Add(newPersonAttachment);
            return newPersonAttachment;
        }

        /// <summary>
        /// Removing an item that is not in the list does nothing.
        /// </summary>
        public void Remove( PersonAttachmentItem item )
        {
            if ( Contains( item ) )
            {
                List.Remove( item );
            }
        }

        /// <summary>
        /// Removes only the first item with the given ID and then stops, which also avoids changing
        /// List while the loop is still running over it.
        /// </summary>
        public void Remove(Int32 ID) {
            foreach (PersonAttachmentItem archived in List) {
                if (archived.ID.Equals(ID)) {
                    Remove(archived);
                    return;
                }
            }
        }

        public bool Contains( PersonAttachmentItem item )
        {
            foreach ( PersonAttachmentItem archived in List )
            {
                if ( archived.Equals( item ) )
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(Int32 ID) {
            foreach (PersonAttachmentItem archived in List) {
                if (archived.ID.Equals(ID)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches deletedList, where CSLA keeps items removed from List until the next save.
        /// </summary>
        public bool ContainsDeleted( PersonAttachmentItem item )
        {
            foreach ( PersonAttachmentItem archived in deletedList )
            {
                if ( archived.Equals( item ) )
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(Int32 ID) {
            foreach (PersonAttachmentItem archived in deletedList) {
                if (archived.ID.Equals(ID)) {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods

        internal static PersonAttachmentItemsCollection NewPersonAttachmentItemsCollection() {
            return new PersonAttachmentItemsCollection();
        }

        /// <summary>
        /// Asks the session for the list by the attachment's ID. The as cast yields null if GetList
        /// returns any other type.
        /// </summary>
        internal static PersonAttachmentItemsCollection GetPersonAttachmentItemsCollection( PersonAttachment parent ) {
            return Session2.Instance().GetList(new PersonAttachmentItemsCollection.Criteria(parent.ID)) as PersonAttachmentItemsCollection;
        }

        /// <summary>
        /// criteria must be this class's Criteria; anything else makes parent null, and reading
        /// mParentID then throws.
        /// </summary>
        protected override void DataPortal_Fetch( object criteria ) {
            Criteria parent = criteria as Criteria;
            Fetch(parent.mParentID);
        }

        private void Fetch( PersonAttachment parent ) {
            this.Fetch(parent.ID);
        }

        /// <summary>
        /// Runs the select procedure with the parent ID as its only argument and adds one item per
        /// row. CalculateChecksum runs only after all rows are read. The finally blocks close the
        /// reader and the connection even if a row fails to convert.
        /// </summary>
        private void Fetch(int parentID) {
            using ( IDbConnection connection = CreateConnection() ){
                connection.Open();
                try {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using ( SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectPersonAttachmentItemsByPersonAttachmentIDOnPersonAttachmentID", parentID)) ){
                        try {
                            while ( reader.Read() ){
                                List.Add( PersonAttachmentItem.GetPersonAttachmentItem(reader) );
                            }
                            CalculateChecksum();
                        } finally {
                            reader.Close();
                        }
                    }
                } finally {
                    connection.Close();
                }
            }
        }

        #endregion
        #region IAttachmentParent Members

        public override AttachmentItem AddNewAttachmentItem() {
            // Uses empty strings, a size of 0 and DateTime.MinValue.
            return AddNewAttachmentItem("", "", "", 0, DateTime.MinValue);
        }

        /// <summary>
        /// Unlike Add, this appends with no duplicate check and puts sourcePath in SourceLocation.
        /// The date is stored as text in the current culture's short "g" format; under the
        /// invariant culture, DateTime.MinValue becomes "01/01/0001 00:00".
        /// </summary>
        public override AttachmentItem AddNewAttachmentItem(string sourcePath, string displayFileName, string displayPath, Int64 fileSize, DateTime modifiedDate) {
            AttachmentItem attachment = PersonAttachmentItem.NewPersonAttachmentItem();
            attachment.SourceLocation = sourcePath;
            attachment.DisplayFileName = displayFileName;
            attachment.RelativePath = displayPath;
            attachment.FileSize = fileSize;
            attachment.ModifiedDate = modifiedDate.ToString("g");
            List.Add(attachment);
            return attachment;
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Returns the parent attachment's items, loading them first if needed, or null when no
        /// parent server object is given.
        /// </summary>
        protected override BacchusBusinessCollectionBase GetServerCollection(BacchusBusinessBase parentServerObject) {
            if (parentServerObject != null) {
                return (parentServerObject as PersonAttachment).PersonAttachmentItemsCollection;
            }
            else {
                return null;
            }
        }

        /// <summary>
        /// Serializable criteria carrying the owning attachment's ID; the -1 default is always
        /// replaced by the constructor.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase {
            public int mParentID = -1;
            public Criteria( int parentID ) : base( typeof( PersonAttachmentItemsCollection ) ){
                this.mParentID = parentID;
            }
        }
        #endregion

    }
}
