/*
 * Models one compliment recorded against a customer as a child business object that holds person,
 * department and item IDs, their display names, a raised date and an attachment it owns. Property
 * setters store the new value and call MarkDirtyNotify. A new instance takes its ID from Session2,
 * and a loaded one is filled by Fetch from a SafeDataReader row. During an update, DoBeforeUpdate
 * keeps the transaction that CheckNumberUnique later queries in. GetParametersCollection then
 * builds the stored-procedure parameters, sending ParentID, which DoModifyUpdate takes from the
 * parent Customer, as @CustomerID. An EndUpdate notification from a dirty attachment marks
 * AttachmentName dirty and raises AttachmentNameChanged.
 */
using System;
using System.Data;
using System.Collections;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;

using Observer;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
    [Serializable]
    public class CustomerCompliment : BacchusBusinessBase
    {
        #region Instance Field Declaration

        /// <summary>
        /// -1 marks an unset ID here and in the other int fields, and the same -1 is the third
        /// argument given to ConnectionFactory.GetParameter for these values.
        /// </summary>
        private int		        mCustomerID = -1;

        /// <summary>
        /// While this is -1, CheckNumberUnique asks the parent Customer for a compliment number
        /// before it checks uniqueness.
        /// </summary>
        private int		        mNumber = -1;
        private int		        mRaisedByPersonID = -1;
        private int		        mRecordedByPerson = -1;

        /// <summary>
        /// Set by DoBeforeUpdate so that the uniqueness query runs inside the update's transaction;
        /// it is excluded from serialization and from undo.
        /// </summary>
        [NonSerialized][NotUndoable] private IDbTransaction mCheckNumberTransaction;
        /// <summary>
        /// Fetch replaces this SmartDate but passes on its EmptyIsMin setting, so a loaded date
        /// treats empty the same way a new one does.
        /// </summary>
        private SmartDate	    mRaisedDate = new SmartDate(true);
        private string	        mDetails = string.Empty;
        private int		        mComplimentStatusID = -1;
        private int		        mRegardingPersonID = -1;
        private int		        mRegardingDepartmentID = -1;
        private int		        mRegardingSuppliedItemID = -1;
        private bool	        mIsActionRequired = false;

        private int             mCreatedByPersonID = -1;
        /// <summary>
        /// Created at construction so AttachmentName, HasAttachedFiles and GetParametersCollection
        /// have an attachment before any fetch; Fetch replaces it with one read from the row.
        /// </summary>
        [AutoObserve, AutoDispose]
        private CustomerComplimentAttachment mCustomerComplimentAttachment = CustomerComplimentAttachment.NewCustomerComplimentAttachment();
        private int             mProductServiceID = -1;
        /// <summary>
        /// The description and name fields below are filled only by Fetch, CopyValuesTo or their
        /// own setters, and their SystemKeyField attributes tie them to the ID properties they
        /// describe.
        /// </summary>
        private string          mProductServiceDescription = string.Empty;
        private string          mDepartmentDescription = string.Empty;
        private string          mRaisedByPersonName = string.Empty;
        private string          mRegardingPersonName = string.Empty;
        private string          mRecordedByPersonName = string.Empty;

        #endregion
        
        #region Construction

        /// <summary>
		/// Prevents a default instance of the <see cref="CustomerCompliment"/> class from being created.
		/// </summary>
		private CustomerCompliment() : base()
		{ 
			MarkAsChild();
            AssignClientDefaults(); 
            RegisterToObjects(); 
		}

        /// <summary>
        /// Creates an instance of the <see cref="CustomerCompliment"/> class with the given ID.
        /// </summary>
        /// <param name="ID">The ID.</param>
        private CustomerCompliment(int ID) : this()
        { 
            SetID(ID); 
        }

        #endregion

        #region Business Logic

        public int CustomerID
        {
            get { return mCustomerID; }
            // These setters assign and notify only when the value differs, so setting the current
            // value again does not mark the object dirty.
            set 
            {
                if (value != mCustomerID)
                {
                    mCustomerID = value;  
                    MarkDirtyNotify("CustomerID", mCustomerID);
                }
            }
        }

        [Visibility(VisibilityTargets.Self)]
        public int Number
        {
            get { return mNumber; }
            set 
            {
                if (value != mNumber)
                {
                    mNumber = value;  
                    MarkDirtyNotify("Number", mNumber);
                }
            }
        }

        public int RaisedByPersonID
        {
            get { return mRaisedByPersonID; }
            set 
            {
                if (value != mRaisedByPersonID)
                {
                    mRaisedByPersonID = value;  
                    MarkDirtyNotify("RaisedByPersonID", mRaisedByPersonID);
                }
            }
        }

        [Visibility(VisibilityTargets.Self)]
        [SystemKeyField("RaisedByPersonID")]
        public string RaisedByPersonName
        {
            get { return mRaisedByPersonName; }
        }

        public int RecordedByPerson
        {
            get { return mRecordedByPerson; }
            set 
            {
                if (value != mRecordedByPerson)
                {
                    mRecordedByPerson = value;  
                    MarkDirtyNotify("RecordedByPerson", mRecordedByPerson);
                }
            }
        }

        [Visibility(VisibilityTargets.Self)]
        [SystemKeyField("RecordedByPerson")]
        public string RecordedByPersonName
        {
            get { return mRecordedByPersonName; }
        }

        /// <summary>
        /// The date is exposed as text. The change check compares the incoming string with the
        /// current Text, and the notification passes the SmartDate itself rather than the string.
        /// </summary>
        public string RaisedDate
        {
            get { return mRaisedDate.Text; }
            set 
            {
                if (value != mRaisedDate.Text)
                {
                    mRaisedDate.Text = value;  
                    MarkDirtyNotify("RaisedDate", mRaisedDate);
                }
            }
        }

        /// <summary>
        /// A read-only DateTime view of the same SmartDate that RaisedDate edits as text.
        /// </summary>
        [Visibility(VisibilityTargets.Self)]
        public DateTime RaisedDateTime
        {
            get { return mRaisedDate.Date; }
        }

        [Visibility(VisibilityTargets.Self)]
        public string Details
        {
            get { return mDetails; }
            set 
            {
                if (value != mDetails)
                {
                    mDetails = value;  
                    MarkDirtyNotify("Details", mDetails);
                }
            }
        }

        [Visibility(VisibilityTargets.Self)]
        public int ComplimentStatusID
        {
            get { return mComplimentStatusID; }
            set 
            {
                if (value != mComplimentStatusID)
                {
                    mComplimentStatusID = value;  
                    MarkDirtyNotify("ComplimentStatusID", mComplimentStatusID);
                }
            }
        }

        public int RegardingPersonID
        {
            get { return mRegardingPersonID; }
            set 
            {
                if (value != mRegardingPersonID)
                {
                    mRegardingPersonID = value;  
                    MarkDirtyNotify("RegardingPersonID", mRegardingPersonID);
                }
            }
        }

        [Visibility(VisibilityTargets.Self)]
        [SystemKeyField("RegardingPersonID")]
        public string RegardingPersonName
        {
            get { return mRegardingPersonName; }
        }

        public int RegardingDepartmentID
        {
            get { return mRegardingDepartmentID; }
            set 
            {
                if (value != mRegardingDepartmentID)
                {
                    mRegardingDepartmentID = value;  
                    MarkDirtyNotify("RegardingDepartmentID", mRegardingDepartmentID);
                }
            }
        }

        [Visibility(VisibilityTargets.Self)]
        public int RegardingSuppliedItemID
        {
            get { return mRegardingSuppliedItemID; }
            set 
            {
                if (value != mRegardingSuppliedItemID)
                {
                    mRegardingSuppliedItemID = value;  
                    MarkDirtyNotify("RegardingSuppliedItemID", mRegardingSuppliedItemID);
                }
            }
        }

        [Visibility(VisibilityTargets.Self, Internal = true)]
        public bool IsActionRequired
        {
            get { return mIsActionRequired; }
            set 
            {
                if (value != mIsActionRequired)
                {
                    mIsActionRequired = value;  
                    MarkDirtyNotify("IsActionRequired", mIsActionRequired);
                }
            }
        }

        [Visibility(VisibilityTargets.Self)]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set 
            {
                if (value != mCreatedByPersonID)
                {
                    mCreatedByPersonID = value;  
                    MarkDirtyNotify("CreatedByPersonID", mCreatedByPersonID);
                }
            }
        }

        [Visibility(VisibilityTargets.Self), Traverse]
        public CustomerComplimentAttachment CustomerComplimentAttachment
        {
            get { return mCustomerComplimentAttachment; }
        }

        /// <summary>
        /// Read from the owned attachment; a change to it reaches listeners through
        /// OnAttachmentNameChanged, not through a setter here.
        /// </summary>
        public string AttachmentName
        {
            get { return mCustomerComplimentAttachment.Name; }
        }

        /// <summary>
        /// True when the attachment's item collection holds at least one item.
        /// </summary>
        public bool HasAttachedFiles
        {
            get { return mCustomerComplimentAttachment.AttachmentItems.Count > 0; }
        }

        [Visibility(VisibilityTargets.Self)]
        [SystemKeyField("RegardingDepartmentID")]
        public string DepartmentDescription
        {
            get { return mDepartmentDescription; }
            // This setter and the two below it have no change check, so every assignment marks the
            // object dirty and notifies, even with an equal value.
            set
            {
                mDepartmentDescription = value;  
                MarkDirtyNotify("DepartmentDescription", mDepartmentDescription);
            }
        }

        public int ProductServiceID
        {
            get { return mProductServiceID; }
            set
            {
                mProductServiceID = value;  
                MarkDirtyNotify("ProductServiceID", mProductServiceID);
            }
        }

        [Visibility(VisibilityTargets.Self)]
        [SystemKeyField("ProductServiceID")]
        public string ProductServiceDescription
        {
            get { return mProductServiceDescription; }
            set
            {
                mProductServiceDescription = value;  
                MarkDirtyNotify("ProductServiceDescription", mProductServiceDescription);
            }
        }

        #endregion

        #region BusinessRules

        /// <summary>
        /// Runs from CheckDelayedRules and can change mNumber. Each query finding the number in use
        /// moves it up by one: if 5 and 6 are taken and 7 is free, the loop ends with mNumber at 7.
        /// </summary>
        private void CheckNumberUnique()
        {
            //
            // Make sure the number is unique on the database
            //

            if (mNumber == -1)
            {
                //
                // New object so get a compliment number
                //
                mNumber = GetComplimentNumber();
            }

            int numExists = 0;

            do
            {
                // A new AdoHelper is created on each pass, and the query runs inside the
                // transaction that DoBeforeUpdate stored.
                AdoHelper helper = AdoHelper.CreateHelper(Provider);
                numExists = (Int32) helper.ExecuteScalar(mCheckNumberTransaction, "CheckCustomerComplimentNumberUnique", ID, mNumber);
                if (numExists > 0)
                {
                    //
                    // Number isn't unique so try next number until match unqiue one
                    //
                    mNumber ++;
                }

            }while (numExists > 0);
		}

        /// <summary>
        /// Walks from this object to its collection and from the collection to its Customer, then
        /// lets the Customer issue the number; it returns -1 when either link is missing or of
        /// another type.
        /// </summary>
        private int GetComplimentNumber()
        {
            if (Parent is CustomerComplimentsCollection)
            {
                CustomerComplimentsCollection parentCollection = (CustomerComplimentsCollection) Parent;

                Customer parentCustomer = parentCollection.Parent as Customer;
                if (parentCustomer != null)
                {
                    return parentCustomer.GetComplimentNumber();
                }
            }
            return -1;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Unlike GetComplimentNumber, this casts Parent to CustomerComplimentsCollection without
        /// testing its type.
        /// </summary>
        public Customer GetParentCustomer()
        {
            if (Parent != null)
            {
                return ((CustomerComplimentsCollection) Parent).GetParentCustomer();
            }

            return null;
        }

        /// <summary>
        /// The constructor chain runs MarkAsChild, AssignClientDefaults and RegisterToObjects
        /// before SetID applies the session-issued ID.
        /// </summary>
        internal static CustomerCompliment NewCustomerCompliment()
        {
            return new CustomerCompliment(Session2.NewID);
        }

        /// <summary>
        /// Client defaults are assigned in the constructor first, and Fetch then overwrites the
        /// fields with the row's values.
        /// </summary>
        internal static CustomerCompliment GetCustomerCompliment(SafeDataReader reader)
        {
            CustomerCompliment customerCompliment = new CustomerCompliment();
            customerCompliment.Fetch(reader);
            return customerCompliment;
        }

        #endregion

        #region Copy Values

        /// <summary>
        /// Copies the values of the passed object into this object.
        /// </summary>
        /// <param name="dbObj">The object.</param>
        protected override void CopyValuesTo(BacchusBusinessBase dbObj)
        {
            // Writes go to the fields rather than the setters, so copying marks nothing dirty and
            // sends no notifications; an argument that is not a CustomerCompliment leaves this
            // object unchanged.
            CustomerCompliment updated = dbObj as CustomerCompliment;
            if (updated != null)
            {
                SetID(updated.ID);
                mCustomerID = updated.CustomerID;
                mNumber = updated.Number;
                mRaisedByPersonID = updated.RaisedByPersonID;
                mRecordedByPerson = updated.RecordedByPerson;
                // The date is copied through Text, so the existing SmartDate instance is kept.
                mRaisedDate.Text = updated.RaisedDate;
                mDetails = updated.Details;
                mComplimentStatusID = updated.ComplimentStatusID;
                mRegardingPersonID = updated.RegardingPersonID;
                mRegardingDepartmentID = updated.RegardingDepartmentID;
                mRegardingSuppliedItemID = updated.RegardingSuppliedItemID;
                mIsActionRequired = updated.IsActionRequired;
                mCreatedByPersonID = updated.CreatedByPersonID;
                mDepartmentDescription = updated.DepartmentDescription;
                mProductServiceID = updated.ProductServiceID;
                mProductServiceDescription = updated.ProductServiceDescription;
                mRegardingPersonName = updated.RegardingPersonName;
                mRaisedByPersonName = updated.RaisedByPersonName;
                mRecordedByPersonName = updated.RecordedByPersonName;
                // Copies the other compliment's attachment into this one through CopyTo, which
                // keeps the attachment instance that this object observes.
                mCustomerComplimentAttachment.CopyTo(updated.CustomerComplimentAttachment);
            }
        }


        #endregion

        #region DataPortal Overrides

        #region Criteria

        /// <summary>
        /// Carries only the ID: NewCriteria builds it from the current ID, and DataPortal_Create
        /// reads it back.
        /// </summary>
        [Serializable]
        class Criteria : CriteriaBase
        {
            public int mID = -1;

            public Criteria(int ID) : base(typeof(CustomerCompliment))
            {
                mID = ID; 
            }
        }

        #endregion

        /// <summary>
        /// Creation through the data portal sets only the ID, and every other field keeps the
        /// default given at construction.
        /// </summary>
        protected override void DataPortal_Create(object criteria)
        {
            Criteria criterion = (Criteria) criteria;

            SetID(criterion.mID);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Reads a single row that holds both the compliment columns and the attachment columns,
        /// which GetCustomerComplimentAttachment reads from the same reader.
        /// </summary>
        private void Fetch(SafeDataReader reader)
        {
            SetID(reader.GetInt32("ID"));
            mCustomerID = reader.GetInt32("CustomerID");
            mNumber = reader.GetInt32("Number");
            mRaisedByPersonID = reader.GetInt32("RaisedByPersonID");
            mRecordedByPerson = reader.GetInt32("RecordedByPerson");
            mDetails = reader.GetString("Details");
            mComplimentStatusID = reader.GetInt32("ComplimentStatusID");
            mRegardingPersonID = reader.GetInt32("RegardingPersonID");
            mRegardingDepartmentID = reader.GetInt32("RegardingDepartmentID");
            mRegardingSuppliedItemID = reader.GetInt32("RegardingSuppliedItemID");
            mIsActionRequired = reader.GetBoolean("IsActionRequired");
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            // Builds a new SmartDate from the column while keeping the empty handling of the one
            // made at construction.
            mRaisedDate = reader.GetSmartDate("RaisedDate", mRaisedDate.EmptyIsMin);
            mDepartmentDescription = reader.GetString("DepartmentDescription");
            mProductServiceID = reader.GetInt32("ProductServiceID");
            mProductServiceDescription = reader.GetString("ProductServiceDescription");
            mRegardingPersonName = reader.GetString("RegardingPersonName");
            mRaisedByPersonName = reader.GetString("RaisedByPersonName");
            mRecordedByPersonName = reader.GetString("RecordedByPersonName");

            // version
            reader.GetBytes("Version", 0, base.VersionString, 0, 8);

            // Passes this object so the attachment can load its items for this compliment.
            mCustomerComplimentAttachment = CustomerComplimentAttachment.GetCustomerComplimentAttachment(reader, this);

            //Internal Member
            mOID = base.ID;

            //Object New? (must be last after setting all values)
            MarkOld(); 
        }
        
		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
        {
            SetParentID(((Customer) args.Parent).ID);
            base.DoModifyUpdate (helper, args);
        }

        /// <summary>
        /// Child updates go through the attachment, with this compliment as the parent.
        /// </summary>
        protected override void DoUpdateChildCollections(UpdateEventArgs args)
        {
            mCustomerComplimentAttachment.Update(this, args);
        }


        /// <summary>
        /// The transaction is stored before the base method runs, so any rule check started from
        /// here can use it.
        /// </summary>
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            mCheckNumberTransaction = args.Transaction;

            base.DoBeforeUpdate (args);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Finds the server-side twin of this compliment by ID in the compliments collection of the
        /// server-side parent Customer; it returns null when there is no parent.
        /// </summary>
        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                return ((Customer) parentServerObject).CustomerComplimentsCollection.ItemByID(ID);
            }
            return null;
        }

        /// <summary>
        /// Number uniqueness is checked before the base rules, so those rules see the final number.
        /// </summary>
        protected override void CheckDelayedRules()
        {
            CheckNumberUnique();
            base.CheckDelayedRules();
        }

        /// <summary>
        /// Fills the creator from the current user and the raised date from the current time, but
        /// only when each is still unset. The "g" pattern is the culture's short date plus short
        /// time, so seconds are dropped.
        /// </summary>
        protected override void AssignServerDefaults()
        {
                  if (mCreatedByPersonID == -1)
                  {
                      mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
                  }

                  if (mRaisedDate.IsEmpty)
                  {
                      mRaisedDate.Text = System.DateTime.Now.ToString("g");
                  }
            
                  base.AssignServerDefaults ();
        }

        /// <summary>
        /// Assign client defaults
        /// </summary>
        protected override void AssignClientDefaults()
        {

            if (mRaisedByPersonID == -1)
            {
                mRaisedByPersonID = IdentityUtils.GetCurrentUserID();
            }
       

            if (mRaisedDate.IsEmpty)
            {
                mRaisedDate.Text = System.DateTime.Now.ToString("g");
            }

            base.AssignClientDefaults ();

        }

        protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
        {
            if (updateType == BusinessBaseUpdateType.Delete) return base.GetParametersCollection(updateType);

            ArrayList paramList = new ArrayList();

            if (updateType == BusinessBaseUpdateType.Modify)
            {
                paramList.Add(ConnectionFactory.GetParameter("@ID", base.ID, -1, "Sql"));
            }

            paramList.Add(ConnectionFactory.GetParameter("@CustomerID", base.ParentID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@Number", mNumber, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@RaisedByPersonID", mRaisedByPersonID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@RecordedByPerson", mRecordedByPerson, -1, "Sql"));
            // The text values, including the attachment strings below, are trimmed before they are
            // sent.
            paramList.Add(ConnectionFactory.GetParameter("@Details", mDetails.Trim(), string.Empty, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@ComplimentStatusID", mComplimentStatusID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@RegardingPersonID", mRegardingPersonID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@RegardingDepartmentID", mRegardingDepartmentID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@RegardingSuppliedItemID", mRegardingSuppliedItemID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@IsActionRequired", mIsActionRequired, false, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@ProductServiceID", mProductServiceID, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentName", mCustomerComplimentAttachment.Name.Trim(), string.Empty, "Sql"));
            // The storage type enum is sent as its int value.
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentStorageType", (int) mCustomerComplimentAttachment.StorageType, -1, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentTargetLocation", mCustomerComplimentAttachment.TargetLocation.Trim(), string.Empty, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentTargetFolderName", mCustomerComplimentAttachment.TargetFolderName.Trim(), string.Empty, "Sql"));
            paramList.Add(ConnectionFactory.GetParameter("@AttachmentRemoveFiles", mCustomerComplimentAttachment.RemoveFiles, null, "Sql"));

            if (updateType == BusinessBaseUpdateType.Insert)
            {
            paramList.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
            }
            
            // DBValue is used so the date is passed in the form SmartDate prepares for the
            // database, not as display text.
            paramList.Add(ConnectionFactory.GetParameter("@RaisedDate", mRaisedDate.DBValue, null, "Sql"));

            return (IDataParameter[])paramList.ToArray(typeof(IDataParameter));
        }

        /// <summary>
        /// Return the Criteria for this object
        /// </summary>
        /// <returns></returns>
        protected override CriteriaBase NewCriteria()
        {
            return new Criteria(ID);
        }

        protected override void ReFetch()
        {
        }

        #endregion

        #region IBusinessBase Overrides and Implementation

        /// <summary>
        /// The friendly name of this object is its number
        /// </summary>
        public override string FriendlyName
        {
            // Before a number is assigned, this shows "-1".
            get { return Number.ToString(); }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Reacts only to an EndUpdate event whose source is dirty and is the attachment; any other
        /// event is ignored.
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent simpleEvent = evt as SimpleEvent;
            if (simpleEvent.Name.Equals("EndUpdate"))
            {
                // items within us have been updated					
                if ((simpleEvent.Source as BacchusBusinessBase).IsThisDirty)
                {						
                    if (simpleEvent.Source is CustomerComplimentAttachment)
                    {
                        OnAttachmentNameChanged();
                    }
                }
            }
        }

        /// <summary>
        /// The field behind the event is excluded from serialization and from undo, so subscribers
        /// are not carried across the data portal.
        /// </summary>
        [field: NonSerialized][field: NotUndoable] public event EventHandler AttachmentNameChanged;
        /// <summary>
        /// The object is marked dirty for AttachmentName first, and the event is raised only when
        /// there are subscribers.
        /// </summary>
        protected void OnAttachmentNameChanged()
        {
            MarkDirtyNotify("AttachmentName", AttachmentName);
            if (AttachmentNameChanged != null)
            {
                AttachmentNameChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
