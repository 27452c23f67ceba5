/*
 * Holds a person's attachments as a child list that can be sorted and searched. The list is loaded
 * through Session2.GetList with a Criteria carrying the person ID and is filled by a stored
 * procedure that yields one PersonAttachment per row. New attachments come from
 * PersonAttachment.NewPersonAttachment and are added only if not already present. Each loaded
 * attachment leaves its own file items unloaded until they are read.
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
    /// Person Attachment Collection business object (editable child object).
    /// </summary>
    [Serializable()]
    public class PersonAttachmentsCollection : AttachmentsCollection {

        #region Constructors

        /// <summary>
        /// MarkAsChild makes the list a child saved through its Person.
        /// </summary>
        private PersonAttachmentsCollection() {
            this.AllowSort = true;
            this.AllowFind = true;
            this.MarkAsChild();
        }

        #endregion

        #region Collection Methods

        /// <summary>
        /// An attachment already present, as judged by Equals, is not added again.
        /// </summary>
        public void Add( PersonAttachment item )
        {
            if ( !Contains( item ) )
            {
                List.Add( item );
            }
        }

        public PersonAttachment AddNewPersonAttachment() {
            PersonAttachment newPersonAttachment = PersonAttachment.NewPersonAttachment();
            this.Add( newPersonAttachment );
            return newPersonAttachment;
        }

        /// <summary>
        /// Removing an attachment that is not in the list does nothing.
        /// </summary>
        public void Remove( PersonAttachment item )
        {
            if ( Contains( item ) )
            {
                List.Remove( item );
            }
        }

        /// <summary>
        /// Removes only the first attachment with the given ID and then stops before the loop goes
        /// on over the changed list.
        /// </summary>
        public void Remove(Int32 ID) {
            foreach (PersonAttachment archived in List) {
                if (archived.ID.Equals(ID)) {
                    Remove(archived);
                    return;
                }
            }
        }

        public bool Contains( PersonAttachment item )
        {
            foreach ( PersonAttachment archived in List )
            {
                if ( archived.Equals( item ) )
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(Int32 ID) {
            foreach (PersonAttachment archived in List) {
                if (archived.ID.Equals(ID)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches deletedList, where CSLA keeps attachments removed from List until the next
        /// save.
        /// </summary>
        public bool ContainsDeleted( PersonAttachment item )
        {
            foreach ( PersonAttachment archived in deletedList )
            {
                if ( archived.Equals( item ) )
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(Int32 ID) {
            foreach (PersonAttachment archived in deletedList) {
                if (archived.ID.Equals(ID)) {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Factory Methods

        internal static PersonAttachmentsCollection NewPersonAttachmentsCollection() {
            return new PersonAttachmentsCollection();
        }

        /// <summary>
        /// Asks the session for the list by the person's ID. The as cast yields null if GetList
        /// returns any other type.
        /// </summary>
        internal static PersonAttachmentsCollection GetPersonAttachmentsCollection( Person parent ) {
            return Session2.Instance().GetList(new PersonAttachmentsCollection.Criteria(parent.ID)) as PersonAttachmentsCollection;
        }

        /// <summary>
        /// criteria must be this class's Criteria, or parent is null and reading mParentID throws.
        /// </summary>
        protected override void DataPortal_Fetch( object criteria ) {
            Criteria parent = criteria as Criteria;
            Fetch(parent.mParentID);
        }

        private void Fetch( Person parent ) {
            this.Fetch(parent.ID);
        }

        /// <summary>
        /// Runs the select procedure with the person ID and adds one attachment per row. Unlike the
        /// items collection, this computes no checksum after reading. The finally blocks close the
        /// reader and the connection on failure.
        /// </summary>
        private void Fetch(int parentID) {
            using ( IDbConnection connection = CreateConnection() ){
                connection.Open();
                try {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);
                    using ( SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectPersonAttachmentsByPersonIDOnPersonID", parentID)) ){
                        try {
                            while ( reader.Read() ){
                                List.Add( PersonAttachment.GetPersonAttachment(reader) );
                            }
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

        /// <summary>
        /// Does the same as AddNewPersonAttachment but returns the base Attachment type, so code
        /// written against the base collection can create person attachments.
        /// </summary>
        public override Attachment AddNewAttachment() {
            PersonAttachment newPersonAttachment = PersonAttachment.NewPersonAttachment();
            this.Add(newPersonAttachment);
            return newPersonAttachment;
        }
        /// <summary>
        /// Serializable criteria carrying the owning person's ID.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase {
            public int mParentID = -1;
            public Criteria( int parentID ) : base( typeof( PersonAttachmentsCollection ) ){
                this.mParentID = parentID;
            }
        }

    }
}
