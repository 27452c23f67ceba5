/*
 * Represents one supplier contact person as a CSLA child object. It is loaded from a reader row by
 * Fetch, edited through properties that call MarkDirtyNotify, checked by simple and delayed rules,
 * and saved with a parameter array built for each update type. It reaches its
 * SupplierContactsCollection through Parent to remove itself and to test for duplicates. At save
 * time the owning Supplier supplies the SupplierID. DoBeforeUpdate stores the update's transaction
 * in a field, and IsNameUnique runs its uniqueness query inside that transaction once the field is
 * set.
 */
namespace OblaVo.Bacchus.BusinessObjects.Suppliers {
   using System;
   using System.Collections;
   using CSLA;
   using CSLA.Data;
   using Bacchus.DataAccess;
   using OblaVo.CSLAUtils.Session;
   using GotDotNet.ApplicationBlocks.Data;
   using System.Data;
   using OblaVo.Bacchus.Security.Common;
   using OblaVo.Bacchus.BusinessObjects.CommonTypes;  
   using OblaVo.Bacchus.BusinessObjects.Common;
   using OblaVo.Bacchus.BusinessObjects.Attributes;

   [Serializable()]
   public class SupplierContact : PersonBase {
      #region Properties

      /// <summary>
      /// Marked non-serialized and not undoable, so it never leaves the process or takes part in
      /// undo. DoBeforeUpdate sets it and IsNameUnique reads it.
      /// </summary>
      [NonSerialized()]
      [NotUndoable()]
      private IDbTransaction mCheckUniquenessTransaction;
      /// <summary>
      /// These are the maximum trimmed lengths that CheckSimpleRules enforces for each text field.
      /// </summary>
      private const int FirstNameLength = 200;
      private const int MiddleNameLength = 200;
      private const int LastNameLength = 200;
      private const int JobTitleLength = 200;
      private const int TelephoneNumberLength = 200;

      public String FullName {
         get {
            // A dirty contact composes its name from the parts rather than returning the stored
            // value. For example, last "Smith", first "Ann" and an empty middle name give "Smith,
            // Ann " with a trailing space. A clean contact returns the FullName column read by
            // Fetch or copied by CopyValuesTo.
            if (this.IsDirty)
               return this.mLastName + ", " + mFirstName + " " + mMiddleName;
            else
               return mFullName;
         }
         set {
            mFullName = value;
            this.MarkDirtyNotify("FullName", mFullName, "");
         }
      }

      public String Title {
         get { return mTitleDescription; }
      }

      public String Email {
         // Email is stored in mEmail1, so the change notification uses the name "Email1".
         // GetParametersCollection sends this value twice, as @EMail1 and as @PrimaryEmailAddress.
         get { return mEmail1; }
         set {
            mEmail1 = value;
            this.MarkDirtyNotify("Email1", mEmail1, "");
         }
      }

      /// <summary>
      /// These overrides only pass through to the base and exist to carry the Visibility attribute.
      /// </summary>
      [VisibilityAttribute(VisibilityTargets.Cslatype)]
      public override bool IsPersonDeleted {
         get { return base.IsPersonDeleted; }
         set { base.IsPersonDeleted = value; }
      }

      [VisibilityAttribute(VisibilityTargets.Cslatype)]
      public override bool IsUser {
         get { return base.IsUser; }
         set { base.IsUser = value; }
      }

      /// <summary>
      /// Uses the same mIsPersonDeleted flag as IsPersonDeleted but raises notification under this
      /// name. SupplierContactFilteredList and FilteredContactCount use this flag to hide contacts
      /// while they stay in the collection.
      /// </summary>
      public bool IsContactDeleted
      {
         get
         {
            return this.mIsPersonDeleted;
         }
         set
         {
            this.mIsPersonDeleted = value;
            this.MarkDirtyNotify("IsContactDeleted", this.mIsPersonDeleted, "");
         }
      }
      #endregion    // End properties

      /// <summary>
      /// Goes up two levels, contact to collection to Supplier. Returns null when there is no
      /// parent and assumes that any parent is a SupplierContactsCollection.
      /// </summary>
      public Supplier GetParentSupplier() {
         if (Parent != null)
            return (Parent as SupplierContactsCollection).GetParentSupplier();
         return null;
      }

      /// <summary>
      /// Copies every persisted field from another SupplierContact, including its ID. Does nothing
      /// when the argument is not a SupplierContact.
      /// </summary>
      protected override void CopyValuesTo(BacchusBusinessBase dbObj) {
         SupplierContact dbSupplierContact = dbObj as SupplierContact;
         if (dbSupplierContact != null) {
            this.SetID(dbSupplierContact.ID);
            this.mSupplierID = dbSupplierContact.SupplierID;
            this.mCreatedByPersonID = dbSupplierContact.CreatedByPersonID;
            this.mTitleID = dbSupplierContact.TitleID;
            this.mFirstName = dbSupplierContact.FirstName;
            this.mMiddleName = dbSupplierContact.MiddleName;
            this.mLastName = dbSupplierContact.LastName;
            this.mJobTitle = dbSupplierContact.JobTitle;
            this.mTelephoneNumber = dbSupplierContact.TelephoneNumber;
            this.mFullName = dbSupplierContact.FullName;
            this.mEmail1 = dbSupplierContact.Email;
            this.mTitleDescription = dbSupplierContact.Title;
            this.mIsPersonDeleted = dbSupplierContact.IsContactDeleted;
            this.mFullName = dbSupplierContact.FullName;
            this.mIsUser = dbSupplierContact.IsUser;
         }

      }

      #region Delete/Remove methods
      /// <summary>
      /// Only takes the contact out of its parent collection. No database call is made here, and
      /// nothing happens when there is no parent collection.
      /// </summary>
      public void DeleteContact() {
         RemoveFromCollection();
      }
      
      private void RemoveFromCollection() {
         SupplierContactsCollection parentCollection = Parent as SupplierContactsCollection;
         if(parentCollection != null)
            parentCollection.Remove(this);
      }
      #endregion

      #region Factory Methods

      /// <summary>
      /// Both overloads build a fresh contact with a new ID from Session2.
      /// </summary>
      internal static SupplierContact NewSupplierContact(SupplierContact contact) {
         return new SupplierContact(Session2.NewID);
      }

      internal static SupplierContact NewSupplierContact() {
         return new SupplierContact(Session2.NewID);
      }

      /// <summary>
      /// Loads through Session2 using a Criteria that carries the ID. The "as" cast yields null
      /// when the result is not a SupplierContact.
      /// </summary>
      internal static SupplierContact GetSupplierContact(int ID) {
         return Session2.Instance().GetObject(new Criteria(ID)) as SupplierContact;
      }

      /// <summary>
      /// Used by SupplierContactsCollection.Fetch for each row. Fetch marks the object old, so it
      /// is treated as existing rather than new.
      /// </summary>
      internal static SupplierContact GetSupplierContact(SafeDataReader reader) {
         SupplierContact supplierContact = new SupplierContact();
         supplierContact.Fetch(reader, true);
         return supplierContact;
      }

      /// <summary>
      /// Every construction path comes through here, so each contact is marked as a child and
      /// registered.
      /// </summary>
      private SupplierContact() {
         /* Force constructor to be used */
         MarkAsChild();
         RegisterToObjects();
      }

      private SupplierContact(int ID) : this() {
         SetID(ID);
      } 
      #endregion   // End factory methods
    
      #region Overrides
      protected override string DBAlias {
         get { return "SupplierContact"; }
      }

      [Serializable()]
      private class Criteria : CriteriaBase {
         public int mID = -1;
         public Criteria(int ID) : base(typeof(SupplierContact)) {
            mID = ID;
         }
      }

      /// <summary>
      /// Creation only copies the ID from the criteria, and the other fields keep their defaults.
      /// </summary>
      protected override void DataPortal_Create(Object criteria) {
         Criteria localCriteria = (Criteria)criteria;
         SetID(localCriteria.mID);
      }

      /// <summary>
      /// The textBased flag is not read here. Column names must match the
      /// SelectSupplierContactsBySupplierID result.
      /// </summary>
      protected override void Fetch(SafeDataReader reader, bool textBased) {
         this.SetID(reader.GetInt32("ID"));
         mSupplierID = reader.GetInt32("SupplierID");
         mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
         mTitleID = reader.GetInt32("TitleID");
         mFirstName = reader.GetString("FirstName");
         mMiddleName = reader.GetString("MiddleName");
         mLastName = reader.GetString("LastName");
         mJobTitle = reader.GetString("JobTitle");
         mTelephoneNumber = reader.GetString("TelephoneNumber");
         mFullName = reader.GetString("FullName");
         mEmail1 = reader.GetString("Email1");
         mTitleDescription = reader.GetString("Title");
         mIsPersonDeleted = reader.GetBoolean("IsDeleted");
	      mIsUser = reader.GetBoolean("IsUser");
         // Copies up to 8 bytes of the Version column into the VersionString buffer, starting at
         // offset 0.
         reader.GetBytes("Version", 0, this.VersionString, 0, 8);
         // mOID is set to the loaded ID before MarkOld.
         mOID = ID;
         MarkOld();
      }

      /// <summary>
      /// When the parent supplier is not visible, the contact is flagged deleted through the
      /// property, so the change is notified before the save. The transaction is stored before the
      /// base runs so that the uniqueness query can use it.
      /// </summary>
      protected override void DoBeforeUpdate(UpdateEventArgs args) {
         Supplier _supplier = args.Parent as Supplier;
         if (!_supplier.IsVisible) {
            IsContactDeleted = true;
         }
         this.mCheckUniquenessTransaction = args.Transaction;
         base.DoBeforeUpdate(args);
      }

      protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args) {
         // Sets ParentID from the owning Supplier so that @SupplierID in GetParametersCollection
         // carries the current supplier ID.
         SetParentID(((args.Parent as Supplier).ID));
         base.DoModifyUpdate(helper, args);
      }

      /// <summary>
      /// Finds this contact by ID in the parent's server-side copy. Returns null when there is no
      /// parent.
      /// </summary>
      protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject) {
         if (parentServerObject != null)
            return ((Supplier)parentServerObject).SupplierContactsCollection.ItemByID(ID);
         return null;
      }

      protected override void AssignServerDefaults() {
         // -1 means no creator has been set yet. Only then is the current user's ID filled in.
         if (mCreatedByPersonID == -1)
            mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
         base.AssignServerDefaults();   
      }

      protected override void CheckDelayedRules() {
         // The name rule is broken when the database already has a matching name under another ID.
         // The simple rules then run as well.
         BrokenRules.Assert("NameNotUnique", "The name of this contact is not unique in the system", "Contact", !IsNameUnique());
         CheckSimpleRules();
      }

      private  bool IsNameUnique() {
         AdoHelper helper = AdoHelper.CreateHelper(Provider);
         // A blank or whitespace-only middle name is sent as null. The check passes only when the
         // returned count is 0.
         int count = (int)helper.ExecuteScalar(mCheckUniquenessTransaction, "CheckPersonNameUnique", ID, mFirstName, mMiddleName.Trim().Length > 0 ? mMiddleName : null, mLastName);
         return count == 0;
      }       

      protected override void CheckSimpleRules() {
         // A contact is a duplicate when another entry in the same collection has identical names
         // but a different ID.
         BrokenRules.Assert("DuplicateInCollection", "This contact is already in the list", ((SupplierContactsCollection)this.ParentCollection).IsDuplicateInCollection(this));
         // Rules test trimmed values, so "   " counts as empty and breaks NoFirstName. A
         // 201-character first name breaks FirstNameLengthExceeded.
         BrokenRules.Assert("NoFirstName", "A Forename for the Contact must be specified", "FirstName", (this.mFirstName.Trim().Length == 0));
         BrokenRules.Assert("FirstNameLengthExceeded", String.Format("The Forename has exceeded the maximum length of {0}", FirstNameLength.ToString()), "FirstName", mFirstName.Trim().Length > FirstNameLength);
         BrokenRules.Assert("MiddleNameLengthExceeded", String.Format("The middle name has exceeded the maximum length of {0}", MiddleNameLength.ToString()), "MiddleName", mMiddleName.Trim().Length > MiddleNameLength);
         BrokenRules.Assert("LastNameLengthExceeded", String.Format("The Surname has exceeded the maximum length of {0}", LastNameLength.ToString()), "LastName", mLastName.Trim().Length > LastNameLength);
         BrokenRules.Assert("NoLastName", "A Surname must be specified for the Contact", "LastName", (this.mLastName.Trim().Length == 0));
         BrokenRules.Assert("JobTitleLengthExceeded", String.Format("The job title has exceeded the maximum length of {0}", JobTitleLength.ToString()), "JobTitle", mJobTitle.Trim().Length > JobTitleLength);
         BrokenRules.Assert("TelephoneNumberLengthExceeded", String.Format("The telephone number has exceeded the maximum length of {0}", TelephoneNumberLength.ToString()), "TelephoneNumber", mTelephoneNumber.Trim().Length > TelephoneNumberLength);
         base.CheckSimpleRules();
      }
      
      protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType) {
         if (updateType == BusinessBaseUpdateType.Delete)
            return base.GetParametersCollection(updateType);

         ArrayList paramsArray = new ArrayList();
         if (updateType == BusinessBaseUpdateType.Modify) {
            paramsArray.Add(ConnectionFactory.GetParameter("@ID", ID, -1, "Sql"));
         }
         paramsArray.Add(ConnectionFactory.GetParameter("@SupplierID", ParentID, -1, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@TitleID", mTitleID, -1, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@FirstName", mFirstName.Trim(), String.Empty, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@MiddleName", mMiddleName.Trim(), String.Empty, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@LastName", mLastName.Trim(), String.Empty, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@JobTitle", mJobTitle.Trim(), String.Empty, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@TelephoneNumber", mTelephoneNumber.Trim(), String.Empty, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@EMail1", mEmail1.Trim(), String.Empty, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@IsDeleted", this.mIsPersonDeleted, null, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@PrimaryEmailAddress", mEmail1.Trim(), String.Empty, "Sql"));
         paramsArray.Add(ConnectionFactory.GetParameter("@IsUser", this.mIsUser, null, "Sql"));

         if (updateType == BusinessBaseUpdateType.Insert) {
            paramsArray.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
         }

         return (IDataParameter[])paramsArray.ToArray(typeof(IDataParameter));
      }

      protected override CriteriaBase NewCriteria() {
         return new Criteria(base.ID);
      }

      protected override SecurableObjectType ObjectType {
         get { return Bacchus.Security.Common.SecurableObjectType.SupplierContact; }
      }

      protected override void ReFetch() {
      }

      protected override ModuleKey Module {
         get { return ModuleKey.Suppliers; }
      }

      #endregion

   }
}
