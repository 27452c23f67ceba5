/*
 * Holds a read-only summary of one supplier incident. It is filled either from a database row
 * through GetSupplierIncidentSummary and Fetch, or by reflection from another incident object
 * through NewSupplierIncidentSummary and CopyValues. Both paths leave the object marked old, so it
 * counts as already existing. Display properties build text from the stored paths and names, for
 * example by adding a person name in brackets. The object sits in a
 * SupplierIncidentSummaryCollection, which it uses to reach its parent Supplier and to remove
 * itself when deleted. On delete, messages from IncidentDeleter become broken rules, and equality
 * and hashing go by ID.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{

	#region SupplierIncidentSummaryCollection

	[Serializable()]
    public class SupplierIncidentSummary : BacchusBusinessBase
	{
		/// <summary>
		/// These names do two jobs: Fetch uses them as column names and CopyValues uses them as
		/// property names on the source object. Renaming one affects both lookups.
		/// </summary>
		private const string TargetDateFieldName							= "TargetDate";
		private const string DetailsFieldName								= "Details";
		private const string StatusFieldName								= "StatusName";
		private const string NumberFieldName								= "Number";
		private const string StatusIDFieldName								= "StatusID";
		private const string RaisedAgainstAreaOfStandardPathFieldName		= "RaisedAgainstAreaOfStandardPath";
		private const string ClosedDateFieldName							= "ClosedDate";
		private const string ClosedByPersonNameFieldName					= "ClosedByPersonName";
		private const string FaultCategoryPathFieldName						= "FaultCategoryPath";
		private const string OwnerPersonNameFieldName						= "OwnerPersonName";
		private const string RaisedAgainstProcessDescriptionFieldName		= "RaisedAgainstProcessDescription";
		private const string RaisedAgainstProductServiceDescriptionFieldName = "RaisedAgainstProductServiceDescription";
		private const string RaisedAgainstDepartmentPathFieldName			= "RaisedAgainstDepartmentPath";
		private const string RaisedAgainstSupplierPathFieldName				= "RaisedAgainstSupplierPath";
		private const string RaisingPersonNameFieldName						= "RaisingPersonName";
		private const string RaisingCustomerPathFieldName					= "RaisingCustomerPath";
		private const string RaisedDateFieldName							= "RaisedDate";
		private const string ResolutionPathFieldName						= "ResolutionPath";
		private const string RootCausePathFieldName							= "RootCausePath";
		private const string SeverityNameFieldName							= "SeverityName";
		private const string IncidentSourceTypePathFieldName				= "IncidentSourceTypePath";
		private const string RaisingCustomerIDFieldName						= "RaisingCustomerID";
		private const string RaisingPersonIDFieldName						= "RaisingPersonID";
		private const string RaisingContactNameFieldName					= "RaisingContactName";
		private const string RaisedAgainstDepartmentIDFieldName				= "RaisedAgainstDepartmentID";
		private const string RaisedAgainstPersonNameFieldName				= "RaisedAgainstPersonName";
		/// <summary>
		/// Only CopyValues uses this name, to find a non-public VersionString property. Fetch reads
		/// the row version from the literal column "Version" instead.
		/// </summary>
		private const string VersionFieldName								= "VersionString";

		#region Business Methods

		#region Public

		#endregion

		#region Private

		/// <summary>
		/// Passing true to SmartDate makes an empty date count as the minimum date. Fetch carries
		/// this setting forward through EmptyIsMin.
		/// </summary>
		private SmartDate mTargetDate         = new SmartDate (true);
		private string    mDetails			  = string.Empty;
		private string	  mSeverityName		  = string.Empty;
		private string    mStatusName         = string.Empty;
		private string    mNumber             = string.Empty;
		/// <summary>
		/// Each int ID field uses -1 to mean "none". RaisingName and RaisedAgainstName test for
		/// this value.
		/// </summary>
		private int       mStatusID           = -1;
		private string	  mRaisedAgainstAreaOfStandardPath = string.Empty;
		private SmartDate mClosedDate			    = new SmartDate (true);
		private string	  mClosedByPersonName		= string.Empty;
		private string    mFaultCategoryPath		= string.Empty;
		private string	  mOwnerPersonName			= string.Empty;
		private string    mRaisedAgainstProcessDescription	    = string.Empty;
		private string	  mRaisedAgainstProductServiceDescription = string.Empty;
		private string    mRaisedAgainstDepartmentPath		= string.Empty;
		private string    mRaisedAgainstSupplierPath		= string.Empty;
		private string    mRaisingPersonName				= string.Empty;
		private string    mRaisingCustomerPath				= string.Empty;
		private SmartDate mRaisedDate						= new SmartDate (true);
		private string    mResolutionPath                   = string.Empty;
		private string    mRootCausePath                   = string.Empty;
		private string    mIncidentSourceTypePath			= string.Empty;
		private int		  mRaisingCustomerID			= -1;
		private int       mRaisingPersonID					= -1;
		private string    mRaisingContactName				= string.Empty;
		private int       mRaisedAgainstDepartmentID		= -1;
		private string    mRaisedAgainstPersonName			= string.Empty;
		private int		  mSupplierID						= -1;

		#endregion

		#endregion

		#region Business Properties and methods
		#endregion

		#region Properties

		public string RaisedAgainstPersonName
		{
			get { return mRaisedAgainstPersonName; }
		}
		
		//
		// reuturn the target date as a date time
		//
		public DateTime TargetDateTime
		{
			// This returns the underlying DateTime, so an empty target date comes back as the
			// minimum value set by SmartDate(true).
			get { return mTargetDate.Date; }
		}
		
		//
		// return the closed date as a date time
		//
		public DateTime ClosedDateTime
		{
			get { return mClosedDate.Date; }
		}

		public string Number
		{
			get { return mNumber; }
			set { mNumber = value; }
		}

        public SmartDate TargetDateValue
        {
            get { return mTargetDate; }
        }

		public string TargetDate
		{
			// Unlike ClosedDate and RaisedDate, this getter does not call DateFormat.ApplyFormat
			// first.
			get { return mTargetDate.Text; }
		}
		
		public string Details
		{
			get	{ return mDetails; }
		}

		public string SeverityName
		{
			get { return mSeverityName; }
		}
		
		public string StatusName
		{
			get	{ return mStatusName; }
		}
		
		public int StatusID
		{
			get { return mStatusID; }
		}
		
		public string RaisedAgainstAreaOfStandardPath
		{
			get { return mRaisedAgainstAreaOfStandardPath; }
		}
		
		//
		// format the closed date accoriding to preferences
		//
		public string ClosedDate
		{
			get 
			{
				// ApplyFormat is called on the stored SmartDate on every read, before Text is
				// taken.
				DateFormat.ApplyFormat(mClosedDate);
				return mClosedDate.Text; 
			}
		}
		
		public string ClosedByPersonName
		{
			get { return mClosedByPersonName; }
		}
		
		public string FaultCategoryPath
		{
			get { return mFaultCategoryPath; }
		}
		
		public string OwnerPersonName
		{
			get { return mOwnerPersonName; }
		}
		
		public string RaisedAgainstProcessDescription
		{
			get { return mRaisedAgainstProcessDescription; }
		}

		public string RaisedAgainstProductServiceDescription
		{
			get { return mRaisedAgainstProductServiceDescription; }
		}
		
		public string RaisedAgainstDepartmentPath
		{
			get { return mRaisedAgainstDepartmentPath; }
		}
		
		public string RaisedAgainstSupplierPath
		{
			get 
			{
				//
				// append (name) to supplier path if available
				//
				if (mRaisedAgainstPersonName != string.Empty)
				{
					// The name is added with no space before the bracket. For example, path "A/B"
					// and name "P" give "A/B(P)".
					return mRaisedAgainstSupplierPath + "(" + mRaisedAgainstPersonName + ")"; 
				}
				
				return mRaisedAgainstSupplierPath; 
			}
		}
		
		public string RaisingPersonName
		{
			get { return mRaisingPersonName; }
		}
		
		public string RaisingCustomerPath
		{
				get 
				{
					//
					// append (name) to customer path if available
					//
					if (mRaisingPersonName != string.Empty)
					{
						// The customer path gets the same bracket suffix, formed the same way:
						// path "C/D" and person "P" give "C/D(P)".
						return mRaisingCustomerPath + "(" + mRaisingPersonName + ")"; 
					}
				
					return mRaisingCustomerPath; 
				}
		}
		
		//
		// apply user's date format to raised date
		//
		public string RaisedDate
		{
			get 
			{
				DateFormat.ApplyFormat(mRaisedDate);
				return mRaisedDate.Text; 
			}
		}
		
		public string ResolutionPath
		{
			get { return mResolutionPath; }
		}
		
		public string RootCausePath
		{
			get { return mRootCausePath; }
		}

		public string IncidentSourceTypePath
		{
			get { return mIncidentSourceTypePath; }
		}

		/// <summary>
		/// Chooses among three forms. With no raising customer (-1), the person name is returned.
		/// With a customer and a person ID of 0 or more, the result is the path, a space and the
		/// contact in brackets, such as "C/D (Q)". Otherwise it is the bare customer path.
		/// </summary>
		public string RaisingName
		{
			get 
			{				
				//
				// if there is no raising customer use the raising person name
				//
				if (mRaisingCustomerID == -1)
				{
					return mRaisingPersonName;
				}				
				else
				{
					//
					// if there is a defined raising contact name append this
					//
					if (mRaisingPersonID > -1 )
					{
						return string.Format("{0} ({1})", mRaisingCustomerPath, mRaisingContactName);
					}
					else
					{
						return mRaisingCustomerPath;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the raw supplier path, without the person suffix that RaisedAgainstSupplierPath
		/// adds, when the department ID is -1. For any other department ID it returns the
		/// department path.
		/// </summary>
		public string RaisedAgainstName
		{
			get 
			{
				//
				// if there is no department, return the supplier path
				//
				if (mRaisedAgainstDepartmentID == -1)
				{
					return mRaisedAgainstSupplierPath;
				}
				//
				// otherwise return the department
				//
				else
				{
					return mRaisedAgainstDepartmentPath;
				}
			}
		}
		
		public int RaisingCustomerId
		{
			get { return mRaisingCustomerID; }
		}
		
		public int  RaisingPersonId
		{
			get { return mRaisingPersonID; }
		}
		
		public string RaisingContactName
		{
			get { return mRaisingContactName; }
		}
		
		public int RaisedAgainstDepartmentId
		{
			get { return mRaisedAgainstDepartmentID; }
		}

        /// <summary>
        /// Returns null when there is no parent. Otherwise the parent collection is asked for its
        /// Supplier.
        /// </summary>
        public Supplier GetParentSupplier()
        {
            if (Parent != null)
            {
                return (Parent as SupplierIncidentSummaryCollection).GetParentSupplier();
            }

            return null;
        }

		#endregion
		
		#region Static Factory Methods

		private SupplierIncidentSummary()
		{	//Prevent direct creation
			MarkAsChild();
		}

		private SupplierIncidentSummary(int ID) : this()
		{
			SetID (ID);
		}

		/// <summary>
		/// Copies all values from the given incident, including its ID. MarkOld then makes the copy
		/// count as an existing record rather than one to insert.
		/// </summary>
		internal static SupplierIncidentSummary NewSupplierIncidentSummary(BacchusBusinessBase incident)
		{
			SupplierIncidentSummary instance = new SupplierIncidentSummary();

			instance.CopyValues(incident);

            instance.MarkOld();
			
			return instance;
		}

		internal static SupplierIncidentSummary NewSupplierIncidentSummary()
		{
			// Builds a summary with a fresh ID from Session2.NewID. The object is left in the
			// state the constructor gives it.
			return new SupplierIncidentSummary (Session2.NewID);
		}

		#endregion
		
		#region Retrive Methods
		/// <summary>
		/// Fetch reads the current row and marks the object old, so the caller must have the reader
		/// positioned on a row.
		/// </summary>
		internal static SupplierIncidentSummary GetSupplierIncidentSummary (SafeDataReader reader, bool textBased)
		{
			SupplierIncidentSummary instance = new SupplierIncidentSummary();
		
			instance.Fetch (reader, textBased);
      
			return instance;
		}
        #endregion

        #region copy values method

        /// <summary>
        /// Each field is taken from the source's public property of the same name, found by
        /// reflection on the runtime type. A missing property leaves the field unchanged. String
        /// values use "as string", which yields null if the property holds another type. Int values
        /// are unboxed with a cast, which throws if the property does not hold an int.
        /// </summary>
        internal void CopyValues(BacchusBusinessBase supplierIncident)
		{
			SetID (supplierIncident.ID);	

			//
			// get this inc (could be a contact incident)
			//
			Type supplierIncidentType = supplierIncident.GetType();

            PropertyInfo property = supplierIncidentType.GetProperty(TargetDateFieldName);
			if (property != null)
			{
                mTargetDate.Text = property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(DetailsFieldName);
			if (property != null)
			{
                mDetails = property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(StatusFieldName);
			if (property != null)
			{
                mStatusName = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(NumberFieldName);
			if (property != null)
			{
                mNumber = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(StatusIDFieldName);
			if (property != null)
			{
                mStatusID = (int)property.GetValue(supplierIncident, null);
			}
			
			property = supplierIncidentType.GetProperty(RaisedAgainstAreaOfStandardPathFieldName);
			if (property != null)
			{
                mRaisedAgainstAreaOfStandardPath = property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(ClosedDateFieldName);
			if (property != null)
			{
                mClosedDate.Text = property.GetValue(supplierIncident, null) as string; 
			}
			
			property = supplierIncidentType.GetProperty(ClosedByPersonNameFieldName);
			if (property != null)
			{
                mClosedByPersonName = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(FaultCategoryPathFieldName);
			if (property != null)
			{
                mFaultCategoryPath = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(OwnerPersonNameFieldName);
			if (property != null)
			{
                mOwnerPersonName = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(RaisedAgainstProcessDescriptionFieldName);
			if (property != null)
			{
                mRaisedAgainstProcessDescription = property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(RaisedAgainstProductServiceDescriptionFieldName);
			if (property != null)
			{
                mRaisedAgainstProductServiceDescription = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(RaisedAgainstDepartmentPathFieldName);
			if (property != null)
			{
                mRaisedAgainstDepartmentPath = property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(RaisedAgainstSupplierPathFieldName);
			if (property != null)
			{
                // When copying from another SupplierIncidentSummary, the raw field is read,
                // because the public getter adds "(name)". Copying the getter's value would give
                // the path a second suffix once it is read again here.
                mRaisedAgainstSupplierPath = supplierIncident is SupplierIncidentSummary ? ((SupplierIncidentSummary)supplierIncident).mRaisedAgainstSupplierPath : property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(RaisingPersonNameFieldName);
			if (property != null)
			{
                mRaisingPersonName = property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(RaisingCustomerPathFieldName);
			if (property != null)
			{
                // The raw field is read for the same reason: RaisingCustomerPath's getter adds the
                // raising person name in brackets.
                mRaisingCustomerPath = supplierIncident is SupplierIncidentSummary ? ((SupplierIncidentSummary)supplierIncident).mRaisingCustomerPath : property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(RaisedDateFieldName);
			if (property != null)
			{
                mRaisedDate.Text = property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(ResolutionPathFieldName);
			if (property != null)
			{
                mResolutionPath = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(RootCausePathFieldName);
			if (property != null)
			{
                mRootCausePath = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(SeverityNameFieldName);
			if (property != null)
			{
                mSeverityName = property.GetValue(supplierIncident, null) as string;
			}

			property = supplierIncidentType.GetProperty(IncidentSourceTypePathFieldName);
			if (property != null)
			{
                mIncidentSourceTypePath = property.GetValue(supplierIncident, null) as string;
			}
				
			property = supplierIncidentType.GetProperty(RaisingCustomerIDFieldName);
			if (property != null)
			{
                mRaisingCustomerID = (int)property.GetValue(supplierIncident, null);
			}
				
			property = supplierIncidentType.GetProperty(RaisingPersonIDFieldName);
			if (property != null)
			{
                mRaisingPersonID = (int)property.GetValue(supplierIncident, null);
			}
		
			property = supplierIncidentType.GetProperty(RaisingContactNameFieldName);
			if (property != null)
			{
                mRaisingContactName = property.GetValue(supplierIncident, null) as string;
			}
			
			property = supplierIncidentType.GetProperty(RaisedAgainstDepartmentIDFieldName);
			if (property != null)
			{
                mRaisedAgainstDepartmentID = (int)property.GetValue(supplierIncident, null);
			}
			
			property = supplierIncidentType.GetProperty(RaisedAgainstPersonNameFieldName);
			if (property != null)
			{
                mRaisedAgainstPersonName = property.GetValue(supplierIncident, null) as string;
			}
			
			
			// The flags leave out BindingFlags.Public, so only a non-public VersionString property
			// on the source is found. A public one would be skipped and the version left
			// unchanged.
			property = supplierIncidentType.GetProperty(VersionFieldName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic);
			if (property != null)
			{
                VersionString = (byte[])property.GetValue(supplierIncident, null);
			}
		}
        #endregion

        #region Additional methods - Methods that do not change your state

        private void RemoveFromCollection()
		{
			SupplierIncidentSummaryCollection col = Parent as SupplierIncidentSummaryCollection;
			if (col != null)
			{
                col.Remove(this);
			}
		}
		
		public void DeleteSupplierIncident()
		{	
			// The object is removed from its parent collection, if it has one, before it is marked
			// deleted. Outside a SupplierIncidentSummaryCollection it is only marked deleted.
			RemoveFromCollection();

			SetDeleted();
		}
		
		//
		// display object by ID for UI refs
		//
		public override string ToString()
		{
			// For example, ID 42 gives "Non-Conformance/42".
			return "Non-Conformance/" + ID.ToString();
		}
		
		//
		// if we're comparing incidents then tell incidents to compare
		// based upon ID
		//
		public override bool Equals(object obj)
		{
			// Any object that is not a SupplierIncidentSummary, including null, is unequal. Two
			// summaries are equal when their IDs match, whatever their other fields hold.
			if (obj == null || obj as SupplierIncidentSummary == null)
			{
				return false;
			}
			
			return this.ID.Equals ((obj as SupplierIncidentSummary).ID);
		}	
		//
		// if we're comparing incidents then tell incidents to compare
		// based upon ID
		//
		public static bool operator == (SupplierIncidentSummary itemA, SupplierIncidentSummary itemB)
		{
			// object.Equals returns true when both are null and false when only one is. Otherwise
			// it calls the ID-based Equals override.
			return object.Equals (itemA, itemB);
		}
		
		//
		// if we're comparing incidents then tell incidents to compare
		// based upon ID
		//
		public static bool operator != (SupplierIncidentSummary itemA, SupplierIncidentSummary itemB)
		{
			return !(itemA == itemB);
		}
		//
		// overide GetHashCode
		//
		public override int GetHashCode()
		{
			// The hash is taken from the same ID-based string as ToString, so summaries that are
			// equal under Equals also share a hash code.
			return ("Non-Conformance/" + ID.ToString()).GetHashCode();
		}

		#endregion
		
		#region Update - We want to be a child so we provide only protected methods
		
        protected override void DoBeforeUpdate(UpdateEventArgs args)
        {
            // The lookup runs inside the update's own transaction, before the base step. If the
            // procedure returns no row, mSupplierID becomes int.MinValue instead of its -1
            // default.
            AdoHelper helper = AdoHelper.CreateHelper(Provider);
            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(args.Transaction, "SelectIncidentSupplierIDByPK", ID)))
            {
                if (reader.Read())
                {
                    mSupplierID = reader.GetInt32("RaisedAgainstSupplierID");
                }
                else
                {
                    mSupplierID = int.MinValue;
                }
            }
            
            base.DoBeforeUpdate(args);
        }

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
            // Each message returned by the deleter becomes its own broken rule, numbered from
            // zero. For example, two messages become IncidentRule0 and IncidentRule1. An empty
            // list adds no rules.
            ArrayList errors = IncidentDeleter.DeleteIncident(ID, Number, args.Transaction);							
			int ruleNumber = 0;
			foreach (string errorMessage in errors)
			{
				BrokenRules.Assert(string.Format("IncidentRule{0}", ruleNumber), errorMessage, "Incident", true);
				ruleNumber++;
			}
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
		}

        protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            if (parentServerObject != null)
            {
                // The parent server object is cast to Supplier, and this summary's ID is looked up
                // in that supplier's summary collection. With no parent object the result is null.
                return (parentServerObject as Supplier).SupplierIncidentSummaryCollection.SupplierIncidentSummaryByID(this.ID);
            }

            return null;
        }

		#endregion

		#region Private Methods
		
		private void Fetch(SafeDataReader reader, bool textBased)
		{
			// Every listed column is read by name, so the query's result set must contain all of
			// them as well as "ID" and "Version".
			SetID (reader.GetInt32 ("ID"));
			mNumber					= reader.GetString (NumberFieldName);
			// Passing the field's own EmptyIsMin keeps the empty-is-minimum setting from the
			// field's initial SmartDate(true).
			mTargetDate				= reader.GetSmartDate (TargetDateFieldName, mTargetDate.EmptyIsMin);
			mDetails				= reader.GetString (DetailsFieldName);
			mRaisingCustomerID		= reader.GetInt32 (RaisingCustomerIDFieldName);
			mRaisingPersonID		= reader.GetInt32 (RaisingPersonIDFieldName);
			mRaisedAgainstDepartmentID	= reader.GetInt32 (RaisedAgainstDepartmentIDFieldName);
			mStatusName				= reader.GetString (StatusFieldName);
			mSeverityName			= reader.GetString (SeverityNameFieldName);
			mStatusID				= reader.GetInt32 (StatusIDFieldName);
			mRaisedAgainstAreaOfStandardPath = reader.GetString (RaisedAgainstAreaOfStandardPathFieldName);
			mClosedDate				= reader.GetSmartDate (ClosedDateFieldName, mClosedDate.EmptyIsMin);
			mClosedByPersonName		= reader.GetString (ClosedByPersonNameFieldName);
			mFaultCategoryPath		= reader.GetString (FaultCategoryPathFieldName);
			mOwnerPersonName		= reader.GetString (OwnerPersonNameFieldName);
			mRaisedAgainstProcessDescription = reader.GetString (RaisedAgainstProcessDescriptionFieldName);
			mRaisedAgainstProductServiceDescription		 = reader.GetString (RaisedAgainstProductServiceDescriptionFieldName);
			mRaisedAgainstDepartmentPath = reader.GetString (RaisedAgainstDepartmentPathFieldName);
			mRaisedAgainstSupplierPath	 = reader.GetString (RaisedAgainstSupplierPathFieldName);
			mRaisingPersonName			 = reader.GetString (RaisingPersonNameFieldName);
			mRaisingContactName			 = reader.GetString (RaisingPersonNameFieldName);
			mRaisingCustomerPath		 = reader.GetString (RaisingCustomerPathFieldName);
			mRaisedDate					 = reader.GetSmartDate (RaisedDateFieldName, mRaisedDate.EmptyIsMin);
			mResolutionPath				 = reader.GetString (ResolutionPathFieldName);
			mRootCausePath				 = reader.GetString (RootCausePathFieldName);
			mIncidentSourceTypePath		 = reader.GetString (IncidentSourceTypePathFieldName);
			mRaisedAgainstPersonName	 = reader.GetString (RaisedAgainstPersonNameFieldName);


			// GetBytes copies up to 8 bytes of the Version column into the existing VersionString
			// buffer, starting at offset 0. The buffer must already hold at least 8 bytes.
			reader.GetBytes ("Version", 0, VersionString, 0, 8);

			// Marking the object old at the end means a freshly read summary counts as an existing
			// record.
			MarkOld();
		}
	
        protected override CriteriaBase NewCriteria()
        {
            // The criteria carries only this summary's ID.
            return new SupplierIncidentSummary.Criteria(this.ID);
        }

        protected override void ReFetch()
        { }
       		
		#endregion

		#region overrides

            

        #region GetCriteria

        /// <summary>
        /// Carries the incident ID and ties the criteria to SupplierIncidentSummary through the
        /// base constructor.
        /// </summary>
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int ID = -1;

            public Criteria(int id)
                : base(typeof(SupplierIncidentSummary))
            {
                ID = id;
            }
        }

        #endregion


        
        /// <summary>
        /// incident's ID
        /// </summary>
        public override string FriendlyName
        {
            get
            {
                // The ID alone is returned, without the "Non-Conformance/" prefix that ToString
                // adds.
                return this.ID.ToString();
            }
        }

		#endregion
	}

	#endregion
}
