/*
 * Holds the copy holders of a document as a child collection and carries out their life cycle:
 * adding holders by person, from another holder list or from a template, marking them distributed,
 * recording acknowledgement by the current user and reporting outstanding work as warnings.
 * Holders of archived people are dropped when copying, except that a system controller slot is
 * kept without a person. Each add or remove that changes the list, each distribution and
 * acknowledgement, and each EndUpdate notification from a child calls Notify, which raises
 * "CopyHoldersInvalid" with the value true. Loading goes through the session by document ID to a
 * stored procedure and reads one holder per row.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

using Observer;

using System.Data.Common;


namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Summary description for CopyHoldersCollection.
	/// </summary>
    [Serializable()]
    public class CopyHoldersCollection : BacchusBusinessCollectionBase
	{
        //copy type of the system controller
        private const int CopyTypeSystemController = 2;

        #region Business Methods

        public CopyHolder this[int index]
        {
            get { return List[index] as CopyHolder; }
        }

        public void Add(CopyHolder item)
        {
            // Adding an item already present per Equals changes nothing and raises no
            // notification.
            if (!Contains(item))
            {
                List.Add(item);
                Notify();
            }
        }

       //used when changing document types
        public void Add(CopyHoldersCollection copyHolders)
        {
            foreach (CopyHolder copyHolder in copyHolders)
            {
                // Example: holders A (active), B (archived, type 2) and C (archived, type 3) give
                // two new holders: one for A's person with A's department, copy number and type,
                // and one with no person carrying B's copy number and type 2; C is dropped. Only
                // the fields set below are carried over.
                if (!copyHolder.PersonIsArchived)
                {
                    CopyHolder newCopyHolder = AddNewCopyHolder(copyHolder.PersonID, copyHolder.PersonName);
                    newCopyHolder.PersonDepartmentOrganisation = copyHolder.PersonDepartmentOrganisation;
                    newCopyHolder.CopyNumber = copyHolder.CopyNumber;
                    newCopyHolder.CopyTypeID = copyHolder.CopyTypeID;
                    newCopyHolder.CopyTypeName = copyHolder.CopyTypeName;
                }
                else if (copyHolder.PersonIsArchived && copyHolder.CopyTypeID == CopyTypeSystemController)//we keep the SC
                {
                    CopyHolder newCopyHolder = AddNewCopyHolder();
                    newCopyHolder.CopyNumber = copyHolder.CopyNumber;
                    newCopyHolder.CopyTypeID = copyHolder.CopyTypeID;
                    newCopyHolder.CopyTypeName = copyHolder.CopyTypeName;
                }
            }

        }
        /// <summary>
        /// These overloads build the holder through CopyHolder's factory and add it via Add, which
        /// raises Notify, then return it for further setup.
        /// </summary>
        public CopyHolder AddNewCopyHolder()
        {
            CopyHolder ch = CopyHolder.NewCopyHolder();
            Add(ch);
            return ch;
        }

        public CopyHolder AddNewCopyHolder(int personID, string personName)
        {
            CopyHolder ch = CopyHolder.NewCopyHolder(personID, personName);
            Add(ch);
            return ch;
        }

        public CopyHolder AddNewCopyHolder(ROPerson person)
        {
            CopyHolder ch = CopyHolder.NewCopyHolder(person);
            Add(ch);
            return ch;
        }

        /// <summary>
        /// A group template yields one holder per unarchived member, each with the template's copy
        /// type, comment and copy number; an individual template yields at most one holder.
        /// </summary>
        public void AddNewCopyHolder(CopyHolderTemplate template)
        {
            // Group
            if (template.IsGroup)
            {
                Group group = Group.GetGroup(template.CopyHolderGroupID);
               
                foreach (GroupMember ch in group.GroupMembersCollection)
                {
                    if (!ch.GroupMemberIsArchived)
                    {
                        // The group member's ID and name are passed as the person ID and name.
                        CopyHolder newCopyHolder = AddNewCopyHolder(ch.ID, ch.GroupMemberName);
                        newCopyHolder.PersonDepartmentOrganisation = ch.GroupMemberDepartmentOrganisation;
                        newCopyHolder.CopyTypeID = template.CopyTypeID;
                        newCopyHolder.CopyTypeName = template.CopyTypeName;
                        newCopyHolder.Comment = template.Comment;
                        newCopyHolder.CopyNumber = template.CopyNumber;
                        newCopyHolder.BeginEdit();//unsure as to why this is needed
                        newCopyHolder.ApplyEdit();//unsure as to why this is needed
                    }
                    // For each archived member, when the template's type is the system controller,
                    // a holder with no person is added; archived members of other types add
                    // nothing.
                    if (ch.GroupMemberIsArchived &&
                                template.CopyTypeID == CopyTypeSystemController)
                    { 
                        //not allowing multiple holders
                        CopyHolder newCopyHolder = AddNewCopyHolder();
                        newCopyHolder.CopyTypeID = template.CopyTypeID;
                        newCopyHolder.CopyTypeName = template.CopyTypeName;
                        newCopyHolder.Comment = template.Comment;
                        newCopyHolder.CopyNumber = template.CopyNumber;
                        newCopyHolder.BeginEdit();//unsure as to why this is needed
                        newCopyHolder.ApplyEdit();//unsure as to why this is needed
                    }
                    
                    
                }
            }
            // Individual
            else
            {
                // The two conditions exclude each other: an unarchived person gets a holder with
                // their details, an archived one gets a personless holder only for the system
                // controller type, and otherwise nothing is added.
                if (!template.CopyHolderIsArchived)
                {
                    CopyHolder newCopyHolder = AddNewCopyHolder(template.CopyHolderPersonID, template.CopyHolderPersonName);
                    newCopyHolder.PersonDepartmentOrganisation = template.DepartmentOrganisation;
                    newCopyHolder.CopyTypeID = template.CopyTypeID;
                    newCopyHolder.CopyTypeName = template.CopyTypeName;
                    newCopyHolder.Comment = template.Comment;
                    newCopyHolder.CopyNumber = template.CopyNumber;
                    newCopyHolder.BeginEdit();
                    newCopyHolder.ApplyEdit();
                }
                if (template.CopyHolderIsArchived && 
                    template.CopyTypeID == CopyTypeSystemController)//archived and not allowing multiple SC allowed
                {
                    CopyHolder newCopyHolder = AddNewCopyHolder();
                    newCopyHolder.CopyTypeID = template.CopyTypeID;
                    newCopyHolder.CopyTypeName = template.CopyTypeName;
                    newCopyHolder.Comment = template.Comment;
                    newCopyHolder.CopyNumber = template.CopyNumber;
                    newCopyHolder.BeginEdit();//unsure as to why this is needed
                    newCopyHolder.ApplyEdit();//unsure as to why this is needed
                }

            }

        }

        public void Remove(CopyHolder item)
        {
            if (Contains(item))
            {
                List.Remove(item);
                Notify();
            }
        }
        public void Remove(int ID)
        {
            // Stops after the first match, since Remove changes List and the foreach cannot go on
            // over a changed list; only that first holder with the ID is removed.
            foreach (CopyHolder ce in List)
            {
                if (ce.ID.Equals(ID))
                {
                    Remove(ce);
                    break;
                }
            }
        }
		#endregion

        #region Remove all those not set to be notified

        public void RemoveNonNotifiedCopyHolders()
        {
            // Walks from the end so removing index i does not shift holders not yet checked; with
            // three unnotified holders, indexes 2, 1 and 0 are removed in turn.
            for (int i = List.Count-1; i >= 0; i--)
            {
                CopyHolder copyHolder = (CopyHolder)List[i];
                if (!copyHolder.IsNotified)
                {
                    Remove(copyHolder);
                }
            }
            
        }

        #endregion

        #region Distribute Methods

        internal void Distribute()
        {
            // BeginUpdate and EndUpdate bracket the date changes, with a single Notify just before
            // EndUpdate.
            BeginUpdate();

            foreach (CopyHolder copyholder in List)
            {
                //only update not notified ones and not those belonging to archived holders
                if (!copyholder.IsNotified && ! copyholder.PersonIsArchived)
                {
                    // "g" gives the short date and short time in the current culture; a non-empty
                    // NotifiedDate is what OutstandingNotifications and
                    // OutstandingAcknowledgementsCount treat as notified.
                    copyholder.NotifiedDate = DateTime.Now.ToString("g");
                }
            }
            
            //notify at end so that it can refresh
            Notify();

            EndUpdate();
        }

        internal bool CanDistribute()
        {
            // True as soon as one holder is not notified; an empty list gives false.
            foreach (CopyHolder ch in List)
            {
                if (!ch.IsNotified)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Acknowledgement Methods

        internal void AcknowledgeCurrentUser()
        {
            // Only holders whose PersonID equals the current user's ID are acknowledged; EndUpdate
            // runs in finally even if an acknowledgement throws.
            int currentUserID = IdentityUtils.GetCurrentUserID();
            BeginUpdate();
            try
            {
                foreach (CopyHolder copyHolder in List)
                {
                    if (copyHolder.PersonID == currentUserID)
                    {
                        CopyHolderAcknowledge(copyHolder);
                    }
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        internal void CopyHolderAcknowledge(CopyHolder copyHolder)
        {
            // Holders not yet notified, or already acknowledged, are left unchanged, so repeating
            // the call has no further effect.
            if (copyHolder.IsNotified && !copyHolder.HasAcknowledged)
            {
                copyHolder.BeginUpdate();
                try
                {
                    // The acknowledging person is taken from the current identity, not from the
                    // holder.
                    copyHolder.AcknowledgedByPersonID = IdentityUtils.GetCurrentUserID();
                    copyHolder.AcknowledgedByPersonName = IdentityUtils.GetCurrentUserFullName();
                    copyHolder.AcknowledgedDate = DateTime.Now.ToString("g");
                    Notify();
                }
                finally
                {
                    copyHolder.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Delegates the per-holder test to CopyHolder.CanAcknowledge, restricted to holders of the
        /// current user.
        /// </summary>
        internal bool CanAcknowledge()
        {
            int currentUserID = IdentityUtils.GetCurrentUserID();

            foreach (CopyHolder copyHolder in List)
            {
                if (copyHolder.PersonID == currentUserID && copyHolder.CanAcknowledge)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Notify parent of changes

        /// <summary>
        /// Every change notification this collection sends goes out through this one named event.
        /// </summary>
        void Notify()
        {
            NotifyEvent("CopyHoldersInvalid", true);
        }

     

        #endregion

        #region CopyNumber methods

        /// <summary>
        /// Example: holders with IDs 5 and 7 both with copy number 3 make either check return true;
        /// a holder whose number no other holder shares returns false, because the entry with its
        /// own ID is skipped.
        /// </summary>
        internal bool IsCopyNumberDuplicate(CopyHolder ch)
        {
            foreach (CopyHolder copyHolder in List)
            {
                if (!copyHolder.ID.Equals(ch.ID) && copyHolder.CopyNumber.Equals(ch.CopyNumber))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Hierarchy

        internal Document GetParentDocument()
        {
            // Returns null when there is no parent or the parent is not a Document.
            if (Parent != null)
            {
                return this.Parent as Document;
            }
            return null;
        }

        #endregion;

        public bool Contains(CopyHolder item)
        {
            foreach (CopyHolder loopinfo in  List)
            {
                if (loopinfo.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool Contains(int ID)
        {
            foreach (CopyHolder loopinfo in List)
            {
                if (loopinfo.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Searches deletedList, which holds holders removed from the list, rather than the live
        /// items.
        /// </summary>
        public bool ContainsDeleted(CopyHolder item)
        {
            foreach (CopyHolder loopinfo in deletedList)
            {
                if (loopinfo.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (CopyHolder loopinfo in deletedList)
            {
                if (loopinfo.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }
		
		#region Constructors

        /// <summary>
        /// MarkAsChild makes the collection a child of its document, and sorting and finding are
        /// enabled.
        /// </summary>
        private CopyHoldersCollection() 
        {
            // Allow sorting
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

		#endregion

		#region Factory Methods

        internal static CopyHoldersCollection NewCopyHoldersCollection()
		{
			return (new CopyHoldersCollection());
		}

        internal static CopyHoldersCollection GetCopyHoldersCollection(Document parent)
        {
            // The document's ID becomes the criteria's parent ID, which DataPortal_Fetch passes to
            // the stored procedure.
            return OblaVo.CSLAUtils.Session.Session2.Instance().GetList(new
                CopyHoldersCollection.Criteria(parent.ID)) as CopyHoldersCollection;
        }

        #endregion
        #region OnNotification

        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent s = evt as SimpleEvent;
            // Only an "EndUpdate" event triggers Notify, so a holder edited between its
            // BeginUpdate and EndUpdate reports once at the end.
            if (s.Name.Equals("EndUpdate"))
            {
                Notify();
            }
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            CopyHoldersCollection.Criteria crit = criteria as CopyHoldersCollection.Criteria;
            Fetch(crit.mParentID);
        }

        private void Fetch(Document parent)
        {
            Fetch(parent.ID);
        }
        
        private void Fetch(int parentID)
        {
            // The using block disposes the connection and the finally closes it, on success or
            // failure.
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();

                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    // The document ID is passed as the single argument to
                    // SelectCopyHoldersByRevisionIDOnRevisionID.
                    using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn,
                        "SelectCopyHoldersByRevisionIDOnRevisionID", parentID )))
                    {
                        try
                        {
                            while (reader.Read())
                            {
                                // Each row becomes one holder via CopyHolder.GetCopyHolder;
                                // List.Add bypasses Add, so loading raises no Notify.
                                List.Add(CopyHolder.GetCopyHolder(reader));
                            }
                        }
                        finally
                        {
                            reader.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        #endregion

        public void CheckWarnings(Warnings warnings)
        {
            int outstandingAcknowledgementsCount = OutstandingAcknowledgementsCount;
            // Each warning shows its count in the message and is raised only when that count is
            // above zero.
            warnings.Assert("OutstandingAcknowledgements", string.Format("{0} Outstanding Acknowledgement(s)", 
                outstandingAcknowledgementsCount), "CopyHolders", outstandingAcknowledgementsCount > 0);

            int outstandingNotificationsCount = OutstandingNotifications;
            warnings.Assert("OutstandingNotifications", string.Format("{0} Copy Holder(s) not notified", 
                outstandingNotificationsCount), "CopyHolders", outstandingNotificationsCount > 0);

        }

        public int OutstandingAcknowledgementsCount
        {
            get
            {
                int outstandingAcknowledgementsCount = 0;
                foreach (CopyHolder copyHolder in List)
                {
                    // Example: of four holders, two notified and one of those acknowledged; this
                    // count gives 1 and OutstandingNotifications gives 2.
                    if (copyHolder.NotifiedDate.Length > 0 && copyHolder.AcknowledgedDate.Length == 0)
                    {
                        outstandingAcknowledgementsCount++;
                    }
                }
                return outstandingAcknowledgementsCount;
            }
        }

        public int OutstandingNotifications
        {
            get
            {
                int outstandingNotificationsCount = 0;
                foreach (CopyHolder copyHolder in List)
                {
                    // Counts every holder with an empty NotifiedDate, whether or not its person is
                    // archived.
                    if (copyHolder.NotifiedDate.Length == 0)
                    {
                        outstandingNotificationsCount++;
                    }
                }
                return outstandingNotificationsCount;
            }
        }
       
        /// <summary>
        /// Carries the parent document ID through the data portal to DataPortal_Fetch.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mParentID;

            public Criteria(int parentID) 
                : base(typeof(CopyHoldersCollection))
            {
                mParentID = parentID;
            }
        }

    }
}//eo Namespace
