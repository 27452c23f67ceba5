/*
 * Keeps a per-customer list of incident summaries in step with incident objects held elsewhere in
 * the application. A CustomerIncidentSummary is built in one of three ways: from a data reader
 * row, from a positional value array, or by copying another incident object's properties by name
 * through reflection. The reader, array and copy factories mark the summary old.
 * CustomerIncidentSummaryCollection is loaded through the session for a parent Customer and
 * registers on the "Incident" channel. On Added, Updated and Deleted events it adds, refreshes or
 * removes the matching summary, and it raises CustomerIncidentSummaryCountInvalid when its list
 * changes. Deleting a summary removes it from its collection and hands the database deletion to
 * IncidentDeleter, while two filtered lists narrow template and wizard collections to incident and
 * customer entries.
 */
using System;
using System.Data;
using System.Reflection;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using GotDotNet.ApplicationBlocks.Data;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using Observer;
using OblaVo.Bacchus.BusinessObjects.Common.Wizards;

namespace OblaVo.Bacchus.BusinessObjects.Customers
{
	#region Child summary detail class (read only)

	/// <summary>
	/// CustomerIncident class
	/// </summary>
	/// <remarks>
	/// This is intended to be a read only version of the CustomerIncidentSummary class.
	/// Specialized calculated properties within the Customer should be used to retrieve data 
	/// required in the Customer GUI.
	/// </remarks>
	[Serializable]
	public class CustomerIncidentSummary : BacchusBusinessBase
	{
        /// <summary>
        /// Most of these names serve twice: as column names read in Fetch and as property names
        /// looked up in CopyValues. Renaming one changes both the column read and the property
        /// copied.
        /// </summary>
        private const string TargetDateFieldName = "TargetDate";
        private const string DetailsFieldName = "Details";
        private const string StatusFieldName = "StatusName";
        private const string NumberFieldName = "Number";
        private const string StatusIDFieldName = "StatusID";
        private const string RaisedAgainstAreaOfStandardPathFieldName = "RaisedAgainstAreaOfStandardPath";
        private const string ClosedDateFieldName = "ClosedDate";
        private const string ClosedByPersonNameFieldName = "ClosedByPersonName";
        private const string FaultCategoryPathFieldName = "FaultCategoryPath";
        private const string OwnerPersonNameFieldName = "OwnerPersonName";
        private const string RaisedAgainstProcessDescriptionFieldName = "RaisedAgainstProcessDescription";
        private const string RaisedAgainstProductServiceDescriptionFieldName = "RaisedAgainstProductServiceDescription";
        private const string RaisedAgainstDepartmentPathFieldName = "RaisedAgainstDepartmentPath";
        private const string RaisedAgainstSupplierPathFieldName = "RaisedAgainstSupplierPath";
        private const string RaisingPersonNameFieldName = "RaisingPersonName";
        private const string RaisingCustomerPathFieldName = "RaisingCustomerPath";
        private const string RaisedDateFieldName = "RaisedDate";
        private const string ResolutionPathFieldName = "ResolutionPath";
        private const string RootCausePathFieldName = "RootCausePath";
        private const string SeverityNameFieldName = "SeverityName";
        private const string IncidentSourceTypePathFieldName = "IncidentSourceTypePath";
        private const string RaisingCustomerIDFieldName = "RaisingCustomerID";
        private const string RaisingPersonIDFieldName = "RaisingPersonID";
        private const string RaisingContactNameFieldName = "RaisingContactName";
        private const string RaisedAgainstDepartmentIDFieldName = "RaisedAgainstDepartmentID";
        private const string RaisedAgainstPersonNameFieldName = "RaisedAgainstPersonName";

        
		/// <summary>
		/// A value of -1 in the int fields below marks an absent ID, and RaisingName and
		/// RaisedAgainstName branch on exactly that value.
		/// </summary>
		private SmartDate     mTargetDate       = new SmartDate(true); //This is done if the Date is an allowable null
		private string        mDetails          = String.Empty;
		private string        mSeverityName     = String.Empty;
		private string        mStatusName       = String.Empty;
		private string        mNumber           = String.Empty;
		private int           mStatusID         = -1;
		private string        mRaisedAgainstAreaOfStandardPath = String.Empty;
		private SmartDate     mClosedDate       = new SmartDate(true); //This is done if the Date is an allowable null
		private string        mClosedByPersonName = String.Empty;
		private string        mFaultCategoryPath           = String.Empty;
		private string        mOwnerPersonName           = String.Empty;



		private string        mRaisedAgainstProcessDescription      = String.Empty;
		private string        mRaisedAgainstProductServiceDescription = String.Empty;
		private string        mRaisedAgainstDepartmentPath           = String.Empty;
		private string        mRaisedAgainstSupplierPath           = String.Empty;
		private string        mRaisingPersonName      = String.Empty;
		private string        mRaisingCustomerPath    = String.Empty;
		private SmartDate     mRaisedDate = new SmartDate(true); //This is done if the Date is an allowable null
		private string        mResolutionPath = String.Empty;

		private string        mRootCausePath      = String.Empty;
		private string        mIncidentSourceTypePath = String.Empty;
		private int           mRaisingCustomerID  		= -1;
		private int           mRaisingPersonID  		= -1;
		private string        mRaisingContactName = String.Empty;
		private int           mRaisedAgainstDepartmentID	= -1;
		private string        mRaisedAgainstPersonName = String.Empty;
		/// <summary>
		/// Filled only by DoBeforeUpdate from the database, with int.MinValue when no row is found.
		/// </summary>
		private int           mCustomerID           = -1;
        
		#region Factory Methods

		/// <summary>
		/// Every construction path runs through here, so each summary is marked as a child object
		/// of its collection.
		/// </summary>
		private CustomerIncidentSummary()
		{ /* require use of factory methods */ 
			MarkAsChild();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so MarkAsChild runs before the ID is set.
		/// </summary>
		private CustomerIncidentSummary(int ID)
			: this()
		{
			SetID(ID);
		}

		public string RaisedAgainstPersonName
		{
			get { return mRaisedAgainstPersonName; }
		}

		public DateTime TargetDateTime
		{
			get
			{
				return mTargetDate.Date;
			}
		}
        
		public DateTime ClosedDateTime
		{
			get
			{
				return mClosedDate.Date;
			}
		}
        
		/// <summary>
		/// Number is the only property with a setter. The loaders write the field directly, and
		/// DoDeleteUpdate passes this value to IncidentDeleter.
		/// </summary>
		public string Number
		{
			get { return mNumber; }
			set
			{
				mNumber = value;
			}
		}
        
		public SmartDate TargetDateValue
		{
			get { return mTargetDate; }
		}

		/// <summary>
		/// Returns the stored SmartDate text without the DateFormat.ApplyFormat step that
		/// ClosedDate and RaisedDate take.
		/// </summary>
		public string TargetDate
		{
			get { return mTargetDate.Text; }
		}

		public string Details
		{
			get { return mDetails;  }
		}

		public string SeverityName
		{
			get { return mSeverityName; }
		}
		public string StatusName
		{
			get { return mStatusName; }
		}
		public int StatusID
		{
			get { return mStatusID; }
		}
		public string RaisedAgainstAreaOfStandardPath
		{
			get { return mRaisedAgainstAreaOfStandardPath; }
		}
        
		public string ClosedDate
		{
			get
			{
				//Need to make sure it's got a day defined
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
		/// <summary>
		/// Appends the raised-against person in parentheses with no space: path "A/B" and person
		/// "C" give "A/B(C)", and an empty person name returns the path alone. CopyValues reads the
		/// raw field rather than this property so the suffix is not added twice.
		/// </summary>
		public string RaisedAgainstSupplierPath
		{
			get 
			{
				if (mRaisedAgainstPersonName != String.Empty)
					return mRaisedAgainstSupplierPath + "(" + mRaisedAgainstPersonName + ")";	
				
				return mRaisedAgainstSupplierPath; }    
		}
		public string RaisingPersonName
		{
			get { return mRaisingPersonName; }    
		}
		/// <summary>
		/// Same pattern with the raising person: path "A/B" and person "C" give "A/B(C)".
		/// </summary>
		public string RaisingCustomerPath
		{
			get
			{
				if (mRaisingPersonName != String.Empty)
					return mRaisingCustomerPath + "(" + mRaisingPersonName + ")";	
				return mRaisingCustomerPath; 
			}    
		}
		public string RaisedDate
		{
			get 
			{
				//Need to make sure it's got a day defined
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
		/// Cases are chosen from the ID fields. For example, customer ID 12, person ID 5, path
		/// "A/B" and contact "C" give "A/B (C)", with a space before the parenthesis, unlike
		/// RaisingCustomerPath. Customer ID 12 with person ID -1 gives "A/B", and customer ID -1
		/// gives the raising person's name whatever the person ID.
		/// </summary>
		public string RaisingName
		{
			get
			{
				//raised by a person (without department)
				if (mRaisingCustomerID == -1)
					return mRaisingPersonName;

				//raised by a person (within a department)
				if (mRaisingPersonID > -1)
					return String.Format("{0} ({1})", mRaisingCustomerPath, mRaisingContactName);

				//raised by a department
				return mRaisingCustomerPath;
			}    
		}
        
		/// <summary>
		/// A department ID of -1 selects the raw supplier path field, without the person suffix the
		/// RaisedAgainstSupplierPath property adds. Any other value selects the department path.
		/// </summary>
		public string RaisedAgainstName
		{
			get
			{
				//raised against a person (without department)
				if (mRaisedAgainstDepartmentID == -1)
					return mRaisedAgainstSupplierPath;

				//raised against a department
				return mRaisedAgainstDepartmentPath;
			}
			 
		}  

		public int RaisingCustomerId
		{
			get { return mRaisingCustomerID; }    
		}
        
		public int RaisingPersonId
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
		/// Walks two levels up: this summary's Parent is expected to be a
		/// CustomerIncidentSummaryCollection, whose own Parent is the Customer.
		/// </summary>
		public Customer GetParentCustomer()
		{
			if (Parent != null)
				return (Parent as CustomerIncidentSummaryCollection).GetParentCustomer();
			
			return null;
		}
		#endregion
        
		#region Copy from supplied customer Incident

		/// <summary>
		/// Copies each value whose property exists on the source's runtime type, looked up by name
		/// through reflection. A missing property leaves that field unchanged, so another incident
		/// type can fill only some fields, while the ID is always taken. String properties pass
		/// through an as-cast, so a non-string value becomes null.
		/// </summary>
		internal void CopyValues(BacchusBusinessBase customerIncident)
		{
			SetID(customerIncident.ID);
            
			Type objType = customerIncident.GetType();

			//I need to get the values of this object first
			PropertyInfo pi = objType.GetProperty(TargetDateFieldName);
			// Dates are set through SmartDate.Text, so the field is rebuilt from the source's date
			// string rather than from a DateTime.
			if (pi != null)
				mTargetDate.Text = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(DetailsFieldName);
			if (pi != null)
				mDetails = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(StatusFieldName);
			if (pi != null)
				mStatusName = pi.GetValue(customerIncident, null) as string;
            
			pi = objType.GetProperty(NumberFieldName);
			if (pi != null)
				mNumber = pi.GetValue(customerIncident, null) as string;
            
			// This and the later ID properties must return an int on the source, because the
			// unboxing cast fails for any other type or for null.
			pi = objType.GetProperty(StatusIDFieldName);
			if (pi != null)
				mStatusID = (int)pi.GetValue(customerIncident, null);

			pi = objType.GetProperty(RaisedAgainstAreaOfStandardPathFieldName);
			if (pi != null)
				mRaisedAgainstAreaOfStandardPath = pi.GetValue(customerIncident, null) as string;
            
			pi = objType.GetProperty(ClosedDateFieldName);
			if (pi != null)
				mClosedDate.Text = pi.GetValue(customerIncident, null) as string;
            
			pi = objType.GetProperty(ClosedByPersonNameFieldName);
			if (pi != null)
				mClosedByPersonName = pi.GetValue(customerIncident, null) as string;
            
			pi = objType.GetProperty(FaultCategoryPathFieldName);
			if (pi != null)
				mFaultCategoryPath = pi.GetValue(customerIncident, null) as string;
            
			pi = objType.GetProperty(OwnerPersonNameFieldName);
			if (pi != null)
				mOwnerPersonName = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(RaisedAgainstProcessDescriptionFieldName);
			if (pi != null)
				mRaisedAgainstProcessDescription = pi.GetValue(customerIncident, null) as string;
            
			pi = objType.GetProperty(RaisedAgainstProductServiceDescriptionFieldName);
			if (pi != null)
				mRaisedAgainstProductServiceDescription = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(RaisedAgainstDepartmentPathFieldName);
			if (pi != null)
				mRaisedAgainstDepartmentPath = pi.GetValue(customerIncident, null) as string;

			// A CustomerIncidentSummary source would return the path with its person appended, so
			// its private field is read directly. Other source types supply the property value.
			pi = objType.GetProperty(RaisedAgainstSupplierPathFieldName);
			if (pi != null)
				mRaisedAgainstSupplierPath = customerIncident is CustomerIncidentSummary ? ((CustomerIncidentSummary)customerIncident).mRaisedAgainstSupplierPath : pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(RaisingPersonNameFieldName);
			if (pi != null)
				mRaisingPersonName = pi.GetValue(customerIncident, null) as string;

			// Same reason as the supplier path: this class's property appends the raising person.
			pi = objType.GetProperty(RaisingCustomerPathFieldName);
			if (pi != null)
				mRaisingCustomerPath = customerIncident is CustomerIncidentSummary ? ((CustomerIncidentSummary)customerIncident).mRaisingCustomerPath : pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(RaisedDateFieldName);
			if (pi != null)
				mRaisedDate.Text = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(ResolutionPathFieldName);
			if (pi != null)
				mResolutionPath = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(RootCausePathFieldName);
			if (pi != null)
				mRootCausePath = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(SeverityNameFieldName);
			if (pi != null)
				mSeverityName = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(IncidentSourceTypePathFieldName);
			if (pi != null)
				mIncidentSourceTypePath = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(RaisingCustomerIDFieldName);
			if (pi != null)
				mRaisingCustomerID = (int)pi.GetValue(customerIncident, null);

			pi = objType.GetProperty(RaisingPersonIDFieldName);
			if (pi != null)
				mRaisingPersonID = (int)pi.GetValue(customerIncident, null);

			pi = objType.GetProperty(RaisingContactNameFieldName);
			if (pi != null)
				mRaisingContactName = pi.GetValue(customerIncident, null) as string;

			pi = objType.GetProperty(RaisedAgainstDepartmentIDFieldName);
			if (pi != null)
				mRaisedAgainstDepartmentID = (int)pi.GetValue(customerIncident, null);

			pi = objType.GetProperty(RaisedAgainstPersonNameFieldName);
			if (pi != null)
				mRaisedAgainstPersonName = pi.GetValue(customerIncident, null) as string;
		}

		#endregion
        
		#region delete Incident
		/// <summary>
		/// Removes this Incident from the collection
		/// </summary>
		/// <remarks>
		/// The collection will then update the data store when that collection instance
		/// is committed to the datastore
		/// </remarks>
		private void RemoveFromCollection()
		{
			// When Parent is not a CustomerIncidentSummaryCollection the as-cast gives null and
			// nothing is removed. DeleteCustomerIncident still marks the summary deleted in that
			// case.
			CustomerIncidentSummaryCollection customerIncidentCollection = Parent as CustomerIncidentSummaryCollection;
			if (customerIncidentCollection != null)
				customerIncidentCollection.Remove(this);
		}

		/// <summary>
		/// Deletes the Incident from the collection
		/// </summary>
		public void DeleteCustomerIncident()
		{
			// Removal from the collection comes before SetDeleted. Remove only acts, and only
			// raises the count event, when the item is in the list.
			RemoveFromCollection();
			SetDeleted();
		}
		#endregion
        
		#region Common Overrides
		/// <summary>
		/// The same string is hashed by GetHashCode; ID 42 gives "Incident/42".
		/// </summary>
		public override string ToString()
		{
			return "Incident/" + ID;
		}
        
		/// <summary>
		/// Identity is the ID alone, so two summaries with the same ID and different fields are
		/// equal. Contains, ContainsDeleted and the duplicate check in Add rely on this.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj == null || (obj as CustomerIncidentSummary) == null) return false;
			return (ID.Equals((obj as CustomerIncidentSummary).ID));
		}

		/// <summary>
		/// object.Equals handles null on either side before calling the instance Equals. This
		/// avoids the recursion that applying == to the operands would cause inside this operator.
		/// </summary>
		public static bool operator == (CustomerIncidentSummary itemA, CustomerIncidentSummary itemB)
		{
			return object.Equals(itemA, itemB);
		}

		public static bool operator != (CustomerIncidentSummary itemA, CustomerIncidentSummary itemB)
		{
			return !(itemA == itemB);
		}
        
		/// <summary>
		/// Hashes the string ToString builds, so summaries that are equal by ID also hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return ("Incident/" + ID).GetHashCode();
		}
        
		#endregion
        
		#region Data Access

		/// <summary>
		/// Used by AddNewIncident: fills a fresh summary through CopyValues, then marks it old so
		/// it counts as existing rather than new.
		/// </summary>
		internal static CustomerIncidentSummary NewCustomerIncidentSummary(BacchusBusinessBase incident)
		{

			CustomerIncidentSummary customerIncident = new CustomerIncidentSummary();
			customerIncident.CopyValues(incident);
			customerIncident.MarkOld();
			return customerIncident;

		}

		/// <summary>
		/// With no ID, a new one is drawn from Session2.NewID; a given ID, including -1, is used as
		/// is. This overload does not mark the summary old.
		/// </summary>
		internal static CustomerIncidentSummary NewCustomerIncidentSummary(int? id = null)
		{

			return new CustomerIncidentSummary((id == null) ? CSLAUtils.Session.Session2.NewID : id.Value);

		}

		/// <summary>
		/// Reads 27 positional values, indexes 0 to 26, in the order assigned below, so the array
		/// must be at least that long. A null ID entry passes -1 to the nullable overload, so no
		/// new ID is drawn. Null dates become SmartDate(DateTime.MinValue), null ints become -1,
		/// and null strings stay null rather than String.Empty.
		/// </summary>
		internal static CustomerIncidentSummary NewCustomerIncidentSummary(object[] values)
		{
			int i = 0;
			CustomerIncidentSummary customerIncidentSummary = NewCustomerIncidentSummary((values[i] != null ? (int)values[i] : -1));
			i++;
			customerIncidentSummary.mNumber = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mTargetDate = (values[i] != null ? new SmartDate(((DateTime)values[i])) : new SmartDate(DateTime.MinValue));
			i++;
			customerIncidentSummary.mDetails = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRaisingCustomerID = (values[i] != null ? (int)values[i] : -1);
			i++;
			customerIncidentSummary.mRaisingPersonID = (values[i] != null ? (int)values[i] : -1);
			i++;
			customerIncidentSummary.mRaisedAgainstDepartmentID = (values[i] != null ? (int)values[i] : -1);
			i++;
			customerIncidentSummary.mSeverityName = (values[i] != null ? (string)values[i] : null);
			i++;                                                                                  
			customerIncidentSummary.mStatusName = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mStatusID = (values[i] != null ? (int)values[i] : -1);
			i++;
			customerIncidentSummary.mRaisedAgainstAreaOfStandardPath = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mClosedDate = (values[i] != null ? new SmartDate(((DateTime)values[i])) : new SmartDate(DateTime.MinValue));
			i++;
			customerIncidentSummary.mClosedByPersonName = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mFaultCategoryPath = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mOwnerPersonName = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRaisedAgainstProcessDescription = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRaisedAgainstProductServiceDescription = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRaisedAgainstDepartmentPath = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRaisedAgainstSupplierPath = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRaisingPersonName = (values[i] != null ? (string)values[i] : null);
			// The contact name takes the raising person's name, as Fetch does from the same
			// column. RaisingName shows it beside the customer path.
			customerIncidentSummary.mRaisingContactName = customerIncidentSummary.mRaisingPersonName;
			i++;
			customerIncidentSummary.mRaisingCustomerPath = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRaisedDate = (values[i] != null ? new SmartDate(((DateTime)values[i]))  : new SmartDate(DateTime.MinValue));
			i++;
			customerIncidentSummary.mResolutionPath = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRootCausePath = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mIncidentSourceTypePath = (values[i] != null ? (string)values[i] : null);
			i++;
			customerIncidentSummary.mRaisedAgainstPersonName= (values[i] != null ? (string)values[i] : null);
            i++;
			// Index 26 is the version byte array. MarkOld follows, so the summary counts as
			// loaded.
			customerIncidentSummary.VersionString= (values[i] != null? (byte[])values[i]: null);
			customerIncidentSummary.MarkOld();
			return customerIncidentSummary;

		}

		/// <summary>
		/// The caller must already have advanced the reader to the row to be read.
		/// </summary>
		internal static CustomerIncidentSummary GetCustomerIncidentSummary(SafeDataReader reader, bool textBased)
		{
			CustomerIncidentSummary customerIncident = new CustomerIncidentSummary();
			customerIncident.Fetch(reader, textBased);
			return customerIncident;

		}

		/// <summary>
		/// Before the base update runs, looks up the incident's raising customer ID with
		/// SelectIncidentCustomerIDByPK inside the update's transaction, storing int.MinValue when
		/// no row comes back. The finally block closes the reader even if reading fails, and does
		/// so before base.DoBeforeUpdate uses the same transaction.
		/// </summary>
		protected override void DoBeforeUpdate(UpdateEventArgs args)
		{
			//Grab the customerId
			AdoHelper helper = AdoHelper.CreateHelper(Provider);
			SafeDataReader dr = new SafeDataReader(helper.ExecuteReader(args.Transaction, "SelectIncidentCustomerIDByPK", ID));
			try
			{
				if (dr.Read())
					mCustomerID = dr.GetInt32(RaisingCustomerIDFieldName);
				else
					mCustomerID = int.MinValue;
			}
			finally
			{
				dr.Close();
			}
			base.DoBeforeUpdate(args);
		}

		/// <summary>
		/// Hands deletion of this incident, by ID and Number, to IncidentDeleter within the
		/// transaction. Each message it returns is asserted as a broken rule under "Incident",
		/// named by a running counter: two messages give IncidentRule0 and IncidentRule1.
		/// </summary>
		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			ArrayList assertMessages = IncidentDeleter.DeleteIncident(ID, Number, args.Transaction);

			int assertI = 0;
			foreach (string assertMessage in assertMessages)
			{
				BrokenRules.Assert(String.Format("IncidentRule{0}", assertI++), assertMessage, "Incident", true);
			}
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{

		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{

		}

		/// <summary>
		/// Finds this summary's counterpart by ID in the given parent's collection, and the parent
		/// is expected to be a Customer. A null parent gives null, and so does an ID absent from
		/// that collection.
		/// </summary>
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (!(parentServerObject == null))
				return (parentServerObject as Customer).CustomerIncidentSummaryCollection.CustomerIncidentSummaryByID(ID);
			else
				return null;
		}

		/// <summary>
		/// Reads one row by column name. Each SmartDate read reuses the field's EmptyIsMin setting,
		/// so an empty column maps the same way as the field initialiser. The RaisingPersonName
		/// column is read twice, also filling the contact name.
		/// </summary>
		private void Fetch(SafeDataReader reader, bool textBased)
		{
			SetID(reader.GetInt32("ID"));
			mNumber = reader.GetString(NumberFieldName);
			mTargetDate = reader.GetSmartDate(TargetDateFieldName, mTargetDate.EmptyIsMin);
			mDetails = reader.GetString(DetailsFieldName);
			mRaisingCustomerID = reader.GetInt32(RaisingCustomerIDFieldName);
			mRaisingPersonID = reader.GetInt32(RaisingPersonIDFieldName);
			mRaisedAgainstDepartmentID = reader.GetInt32(RaisedAgainstDepartmentIDFieldName);
            
			mStatusName = reader.GetString(StatusFieldName);
			mSeverityName = reader.GetString(SeverityNameFieldName);
			mStatusID = reader.GetInt32(StatusIDFieldName);
			mRaisedAgainstAreaOfStandardPath = reader.GetString(RaisedAgainstAreaOfStandardPathFieldName);
			mClosedDate = reader.GetSmartDate(ClosedDateFieldName, mClosedDate.EmptyIsMin);
			mClosedByPersonName = reader.GetString(ClosedByPersonNameFieldName);

			mFaultCategoryPath = reader.GetString(FaultCategoryPathFieldName);
			mOwnerPersonName = reader.GetString(OwnerPersonNameFieldName);

			mRaisedAgainstProcessDescription = reader.GetString(RaisedAgainstProcessDescriptionFieldName);
			mRaisedAgainstProductServiceDescription = reader.GetString(RaisedAgainstProductServiceDescriptionFieldName);
			mRaisedAgainstDepartmentPath = reader.GetString(RaisedAgainstDepartmentPathFieldName);
			mRaisedAgainstSupplierPath = reader.GetString(RaisedAgainstSupplierPathFieldName);

			mRaisingPersonName = reader.GetString(RaisingPersonNameFieldName);
			mRaisingContactName = reader.GetString(RaisingPersonNameFieldName);

			mRaisingCustomerPath = reader.GetString(RaisingCustomerPathFieldName);
           
			mRaisedDate = reader.GetSmartDate(RaisedDateFieldName, mRaisedDate.EmptyIsMin);
			mResolutionPath = reader.GetString(ResolutionPathFieldName);
			mRootCausePath = reader.GetString(RootCausePathFieldName);
			mIncidentSourceTypePath = reader.GetString(IncidentSourceTypePathFieldName);
			mRaisedAgainstPersonName = reader.GetString(RaisedAgainstPersonNameFieldName);
			// Copies up to 8 bytes of the Version column, from offset 0, into the array
			// VersionString already refers to.
			reader.GetBytes("Version", 0, VersionString, 0, 8);
			MarkOld();

		}

		/// <summary>
		/// The criteria carries only the ID, so the summary is identified by ID alone.
		/// </summary>
		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}


		#endregion

		#region Refresh

		/// <summary>
		/// Refreshes the Incident to reflect changes to the collection.
		/// </summary>
		protected override void ReFetch()
		{ //we don't do anything here because the attributes won't change via any other object
		}
        

		#endregion

		#region Criteria

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int ID = -1;
			public Criteria(int id) : base(typeof(CustomerIncidentSummary))
			{
				ID = id;
			}
		}
		#endregion

		/// <summary>
		/// Shows the bare ID, such as 42, whereas ToString gives "Incident/42".
		/// </summary>
		public override string FriendlyName
		{
			get { return ID.ToString(); }
		}
        
	}

	#endregion
    
	#region collection class
	/// <summary>
	/// CustomerIncidentSummaryCollection class
	/// </summary>
	[Serializable]
	public class CustomerIncidentSummaryCollection : BacchusBusinessCollectionBase
	{
		/// <summary>
		/// Property name read by AddViaChannel to decide whether an incoming incident belongs to
		/// this collection's customer.
		/// </summary>
		private const string CustomerID = "RaisingCustomerID";

		/// <summary>
		/// Linear scan returning the first match or null. Update, UpdateFromIncident and
		/// GetServerObject treat null as not present.
		/// </summary>
		public CustomerIncidentSummary CustomerIncidentSummaryByID(int ID)
		{
			foreach (CustomerIncidentSummary child in List)
				if (child.ID.Equals(ID))
					return child;
			return null;
		}
        
		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
		public CustomerIncidentSummary this[int index]
		{
			get { return List[index] as CustomerIncidentSummary; }
		}
        
		/// <summary>
		/// Copies the incident into a new summary and goes through Add, so an ID already present is
		/// not added twice.
		/// </summary>
		public CustomerIncidentSummary AddNewIncident(BacchusBusinessBase incident)
		{
			CustomerIncidentSummary item = CustomerIncidentSummary.NewCustomerIncidentSummary(incident);
			Add(item);
			return item;
		}

		/// <summary>
		/// Builds from positional values and appends straight to List, skipping the duplicate check
		/// and the count event that Add performs.
		/// </summary>
		public CustomerIncidentSummary AddNonPersistentIncident(object[] values)
		{
			CustomerIncidentSummary item = CustomerIncidentSummary.NewCustomerIncidentSummary(values);
			List.Add(item);
			return item;
		}

		/// <summary>
		/// Removes the first summary with this ID. The break leaves the loop right after removal,
		/// so enumeration does not continue over the changed list.
		/// </summary>
		public void Remove(int ID)
		{
			foreach (CustomerIncidentSummary child in List)
			{
				if (child.ID.Equals(ID))
				{
					Remove(child);
					break;
				}
			}
		}
        
		/// <summary>
		/// Duplicates are detected by ID through Equals. The count event carries -1 rather than the
		/// added ID.
		/// </summary>
		public void Add(CustomerIncidentSummary incident)
		{
			if (!Contains(incident))
			{
				List.Add(incident);
				NotifyIncidentsCountChange(-1);
			}
		}
        
		/// <summary>
		/// Handles an Added channel event. Only incidents whose RaisingCustomerID equals the parent
		/// customer's ID are added, and incident types without that property are ignored. The
		/// property value must unbox to int.
		/// </summary>
		private void AddViaChannel(BacchusBusinessBase incident)
		{
			PropertyInfo pi = incident.GetType().GetProperty(CustomerID);
			if (pi != null)
			{
				Object value = pi.GetValue(incident, null);
                
				if ((int)value == ParentCustomer.ID)
				{
					AddNewIncident(incident);
					//trigger update event on Customer
					NotifyIncidentsCountChange(-1);
				}
			}
        
		}
        
		/// <summary>
		/// Reached from channel Deleted events and from a summary's own delete. When the item is
		/// absent it does nothing and raises no event.
		/// </summary>
		public void Remove(BacchusBusinessBase incident)
		{
			if (Contains(incident))
			{
				List.Remove(incident);
				NotifyIncidentsCountChange(-1);
			}
		}

		/// <summary>
		/// Refreshes an existing summary from a changed incident, bracketing CopyValues with
		/// BeginUpdate and EndUpdate, and ignores an incident not in the list. This is the one path
		/// that passes the summary's own ID to the count event.
		/// </summary>
		private void Update(BacchusBusinessBase incident)
		{

			CustomerIncidentSummary item = CustomerIncidentSummaryByID(incident.ID);
			if (item != null)
			{
				item.BeginUpdate();
				item.CopyValues(incident);
				item.EndUpdate();
				NotifyIncidentsCountChange(item.ID);
			}
		}

		/// <summary>
		/// Null when Parent is not a Customer.
		/// </summary>
		private Customer ParentCustomer
		{
			get
			{
				return Parent as Customer;
			}
		}
		internal Customer GetParentCustomer()
		{
			if (Parent != null)
				return Parent as Customer;

			return null;
		}              
        
		/// <summary>
		/// Exposes the inherited deletedList, which ContainsDeleted also searches.
		/// </summary>
		public IList DeletedComplaints
		{
			get
			{
				return deletedList;
			}
		}
        
		/// <summary>
		/// Matching goes through CustomerIncidentSummary.Equals, so a hit means the same ID.
		/// </summary>
		public bool Contains(CustomerIncidentSummary item)
		{
			foreach (CustomerIncidentSummary element in List)
				if (element.Equals(item)) return true;
			return false;
		}

		public bool Contains(int ID)
		{
			foreach (CustomerIncidentSummary element in List)
				if (element.ID.Equals(ID)) return true;
			return false;
		}
        
		/// <summary>
		/// Searches deletedList instead of List, matching by ID as Contains does.
		/// </summary>
		public bool ContainsDeleted(CustomerIncidentSummary item)
		{
			foreach (CustomerIncidentSummary element in deletedList)
				if (element.Equals(item)) return true;
            
			return false;
		}
        
		public bool ContainsDeleted(int ID)
		{
			foreach (CustomerIncidentSummary element in deletedList)
				if (element.ID.Equals(ID)) return true;
            
			return false;
		}
        
		#region Factory Methods
        
		/// <summary>
		/// Enables sorting and finding, and marks the collection as a child object.
		/// </summary>
		private CustomerIncidentSummaryCollection()
		{ /* Require use of factory methods */
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}

		internal static CustomerIncidentSummaryCollection NewCustomerIncidentSummaryCollection()
		{
			return new CustomerIncidentSummaryCollection();
		}

		/// <summary>
		/// Loads the list for the parent's ID through the session's GetList, then registers the
		/// collection on the "Incident" channel, whose events OnChannelNotification handles.
		/// </summary>
		internal static CustomerIncidentSummaryCollection GetCustomerIncidentSummaryCollection(Customer parent)
		{
			CustomerIncidentSummaryCollection CustomerIncidentCollection = CSLAUtils.Session.Session2.Instance().GetList(new Criteria(parent.ID)) as CustomerIncidentSummaryCollection;
			CustomerIncidentCollection.RegisterToChannel("Incident");
			return CustomerIncidentCollection;
		}

		/// <summary>
		/// Expects the criteria to be this class's Criteria and passes its parent ID on.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria innerCriteria = criteria as Criteria;
			Fetch(innerCriteria.mParentID);
		}

		private void Fetch(Customer parent)
		{
			int parentID = parent.ID;
			Fetch(parentID);
		}

		private void Fetch(int parentID)
		{
		}
		#endregion

		#region Incident Collection Notifications
		/// <summary>
		/// Events are dispatched by name: "Added" goes to AddViaChannel, "Updated" to Update and
		/// "Deleted" to Remove. Events whose value is not a BacchusBusinessBase, and unknown names,
		/// are ignored. The event itself is taken to be a ChannelEvent.
		/// </summary>
		protected override void OnChannelNotification(EventBase evt)
		{
			ChannelEvent channelEvent = evt as ChannelEvent;
			BacchusBusinessBase incident = channelEvent.Value as BacchusBusinessBase;
			if (incident != null)
			{
				switch (channelEvent.Name)
				{
					case "Added":
						AddViaChannel(incident);
						return;
					case "Updated":
						Update(incident);
						return;
					case "Deleted":
						Remove(incident);
						break;
				}
			}
		}
		#endregion

		/// <summary>
		/// Passes the summary ID, or -1 from the add, remove and bulk update paths.
		/// </summary>
		private void NotifyIncidentsCountChange(int incidentSummaryID)
		{
			NotifyEvent("CustomerIncidentSummaryCountInvalid", incidentSummaryID);
		}

		/// <summary>
		/// Carries the parent customer's ID to DataPortal_Fetch, and the constructor always
		/// overwrites the -1 default.
		/// </summary>
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mParentID = -1;
			public Criteria(int parentID) : base(typeof(CustomerIncidentSummaryCollection))
			{
				mParentID = parentID;
			}
		}

		/// <summary>
		/// Copies values from another collection's summaries onto summaries here with the same ID.
		/// Unmatched ones are skipped, and nothing is added or removed. Because the sources are
		/// summaries, CopyValues takes their raw path fields, which avoids doubled person suffixes.
		/// </summary>
		internal void UpdateFromIncident(CustomerIncidentSummaryCollection incidentSummaries)
		{
			foreach (CustomerIncidentSummary incidentSummary in incidentSummaries)
			{
				CustomerIncidentSummary item = CustomerIncidentSummaryByID(incidentSummary.ID);
				if (item != null)
				{
					item.BeginUpdate();
					item.CopyValues(incidentSummary);
					item.EndUpdate();
					NotifyIncidentsCountChange(-1);
				}
			}
		}
	}
	#endregion

	#region CustomerIncident Template Filtered list

	/// <summary>
	/// Wraps a template lookup collection, filtered by a BitwiseInComparer on TemplateModule
	/// against the Incidents value of IncidentWizardTemplateModule.
	/// </summary>
	public class CustomerIncidentTemplateFilteredList : FilterableCollectionBase
	{
		public CustomerIncidentTemplateFilteredList(BacchusLookupCollectionBase templatesList)
			: base(templatesList)
		{
			SetupFilters();
		}
		private void SetupFilters()
		{
			Filters.Add(new BitwiseInComparer("TemplateModule", (int)IncidentWizardTemplateModule.Incidents));
		}
	}

	#endregion

	#region CustomerIncident Wizard Filtered list

	/// <summary>
	/// Wraps the wizard template list, filtered by a BitwiseInComparer on WizardModule against the
	/// Customer value of IncidentWizardTemplateModule.
	/// </summary>
	public class CustomerIncidentWizardFilteredList : FilterableCollectionBase
	{
		public CustomerIncidentWizardFilteredList(Common.WizardTemplatesList wizardTemplatesList)
			: base(wizardTemplatesList)
		{
			SetupFilters();
		}

		private void SetupFilters()
		{
			Filters.Add(new BitwiseInComparer("WizardModule", (int)IncidentWizardTemplateModule.Customer));
		}

		/// <summary>
		/// Gives null when the entry at that index is not a WizardTemplate.
		/// </summary>
		public Common.WizardTemplate ObjectByIndex(int index)
		{
			return List[index] as Common.WizardTemplate;
		}
	}

	#endregion
}
