using System;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Utilities;
using System.Resources;
using System.Collections;
using System.Runtime.CompilerServices;

namespace OblaVo.Bacchus.BusinessObjects.Common
{

	/// <summary>
	/// This is the structure where the Incident is stored in list.
	/// </summary>
	[Serializable]
    public class IncidentSummary : BacchusBusinessBase2, IIncidentSummary, IBacchusBusinessBase
	{
		#region Attributes
		private SmartDate mTargetDate = new SmartDate(true);
		private string mDetails = String.Empty;
		private string mSeverityName = string.Empty;
		private string mStatusName = string.Empty;
		private string mNumber = string.Empty;
		private int mStatusID = -1;
		private string mRaisedAgainstAreaOfStandardPath = string.Empty;
		private SmartDate mClosedDate = new SmartDate(true);
		private string mClosedByPersonName = string.Empty;
		private string mFaultCategoryPath = string.Empty;
		private string mOwnerPersonName = string.Empty;
		private string mRaisedAgainstProcessDescription = string.Empty;
		private string mRaisedAgainstProductServiceDescription = string.Empty;
		private string mRaisedAgainstDepartmentPath = string.Empty;
		private string mRaisedAgainstSupplierPath = string.Empty;
		private string mRaisingPersonName = string.Empty;
		private string mRaisingCustomerPath = string.Empty;
		private SmartDate mRaisedDate = new SmartDate(true);
		private string mResolutionPath = string.Empty;
		private string mRootCausePath = string.Empty;
		private string mIncidentSourceTypePath = string.Empty;
		private int mRaisingCustomerID = -1;
		private int mRaisingPersonID = -1;
		private string mRaisingContactName = string.Empty;
		private int mRaisedAgainstDepartmentID = -1;
		private string mRaisedAgainstPersonName = string.Empty;
		#endregion
		
		#region Construction
		/// <summary>
		/// This creates the basic instance and marks it as a new instance
		/// </summary>
		protected IncidentSummary()
		{	// use factory methods and do not use direct creation.
			// Every summary is a child object, saved through its parent list.
			MarkAsChild();
		}

		protected IncidentSummary(int ID) : this()
		{
			SetID(ID);
		}

		protected IncidentSummary(IIncidentSummary fromIncident) : this()
		{
			CopyValues(fromIncident);
		}
		#endregion

		#region Factory Methods
		
		/// <summary>
		/// This adds support for CSLA Server unit tests.
		/// </summary>
		public static IncidentSummary NewIncidentSummary(IIncidentSummary fromIncident)
		{
			IncidentSummary newInstance = new IncidentSummary(fromIncident);
			// The copy describes an incident that already exists, so it is marked old rather than
			// new.
			newInstance.MarkOld();
			return newInstance;
		}

		public static IncidentSummary NewIncidentSummary()
		{
			return new IncidentSummary(Session2.NewID);
		}

		public static IncidentSummary GetIncidentSummary(SafeDataReader reader, bool textBased)
		{
			IncidentSummary result = new IncidentSummary();
            result.Fetch(reader, textBased);
			return result;
		}
		#endregion		
		
		#region IIncidentSummary Members
        
        #region Private

        #region ReadOnlyError

        /// <summary>
        /// Backs the setters that the interface requires but that this read-only summary cannot
        /// support.
        /// </summary>
        protected void ReadOnlyError()
        {
            throw new NotSupportedException();
        }

        #endregion

        #endregion

        #region IIncidentIdentity members

        public int ClosedByPersonID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

		public string ClosedByPersonName
		{
			get
			{
				return mClosedByPersonName;
			}
		}

		public DateTime ClosedDateTime
		{
			get
			{
				return mClosedDate.Date;
			}
		}

		public string ClosedDate
		{
			get
			{
				// Formatting is applied on every read, before the text is taken.
				DateFormat.ApplyFormat(mClosedDate);
				return mClosedDate.Text;
			}
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
		}

		public string Details
		{
			get
			{
				return mDetails;
			}
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
		}

		public int FaultCategoryID
		{
			get
			{
				return -1;
			}
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
		}

		public string FaultCategoryPath
		{
			get
			{
				return mFaultCategoryPath;
			}
		}

		// Incident Identity
		public string Number
		{
			get
			{
				return mNumber;
			}
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
		}

        public int IncidentSourceTypeID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string IncidentSourceTypePath
        {
            get
            {
                return mIncidentSourceTypePath;
            }
        }

        public int OwnerPersonID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

		public string OwnerPersonName
		{
			get
			{
				return mOwnerPersonName;
			}
		}

        public string RaisedAgainst
        {
            get
            {
                // RaisedAgainstSupplierID always returns -1 here, so this always yields the
                // department ID as text, e.g. "12".
                if(RaisedAgainstSupplierID > -1)
                {
                    return string.Format("{0};{1}", RaisedAgainstSupplierID, RaisedAgainstPersonID);
                }
                return RaisedAgainstDepartmentID.ToString();
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string RaisedAgainstDepartmentPath
        {
            get
            {
                return mRaisedAgainstDepartmentPath;
            }
        }

        public int RaisedAgainstDepartmentID
        {
            get
            {
				return mRaisedAgainstDepartmentID;				
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

		public int RaisedAgainstAreaOfStandardID
		{
			get
			{
				return -1;
			}
			set
			{
				ReadOnlyError();
			}
		}

		public string RaisedAgainstAreaOfStandardPath
		{
			get
			{
				return mRaisedAgainstAreaOfStandardPath;
			}
		}

        public int RaisedAgainstPersonID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string RaisedAgainstPersonName
        {
            get
            {
				return mRaisedAgainstPersonName;
            }
        }

		public string RaisedAgainstProcessDescription
		{
			get
			{
				return mRaisedAgainstProcessDescription;
			}
		}

        public int RaisedAgainstProcessID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

		public string RaisedAgainstProductServiceDescription
		{
			get
			{
				return mRaisedAgainstProductServiceDescription;
			}
		}

        public int RaisedAgainstProductServiceID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public int RaisedAgainstSupplierID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string RaisedAgainstSupplierPath
        {
            get
            {
				// The person name is added to the returned text only; the stored path is kept as it is.
				if(mRaisedAgainstPersonName != string.Empty)
				{
					return mRaisedAgainstSupplierPath +
						"(" + mRaisedAgainstPersonName+")";
				}
                return mRaisedAgainstSupplierPath;
            }
        }

        public string RaisedBy
        {
            get
            {
                // RaisingCustomerID always returns -1 here, so this always yields the raising
                // person ID as text.
                if(RaisingCustomerID > -1)
                {
                    return string.Format("{0};{1}", RaisingCustomerID, RaisingContactID);
                }
                return RaisingPersonID.ToString();
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string RaisingCustomerPath
        {
            get
            {
				// Like RaisedAgainstSupplierPath, the "(name)" suffix is added to the returned text
				// only.
				if(mRaisingPersonName != string.Empty)
				{
					return mRaisingCustomerPath + "(" + 
						mRaisingPersonName + ")";
				}
                return mRaisingCustomerPath;
            }
        }

		public string RaisedDate
		{
			get
			{
				DateFormat.ApplyFormat(mRaisedDate);
				return mRaisedDate.Text;
			}
			// The "set" methods are not implemented as this class is read only.
			// The properties are implemented as the interface expects.
			set
			{}
		}

		public DateTime RaisedDateTime
		{
			get
			{
				return mRaisedDate.Date;
			}
		}

        public int RaisingContactID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string RaisingContactName
        {
            get
            {
                return mRaisingContactName;
            }
        }

        public int RaisingCustomerID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string RaisingName
        {
            get
            {
				// Uses the stored customer ID field rather than the RaisingCustomerID property,
				// which always returns -1.
				if (mRaisingCustomerID != -1)
				{	
                    // With a customer and a person, the result reads as "CustomerPath
                    // (ContactName)".
                    if(mRaisingPersonID > -1)
                    {
                        return string.Format("{0} ({1})", mRaisingCustomerPath, mRaisingContactName);
                    }
                    return mRaisingCustomerPath;
				}
				else
				{
					return mRaisingPersonName;
				}
            }
        }

        public int RaisingPersonID
        {
            get
            {
                return mRaisingPersonID;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

		public string RaisingPersonName
		{
			get
			{
				return mRaisingPersonName;
			}
		}

        public int ResolutionID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string ResolutionPath
        {
            get
            {
                return mResolutionPath;
            }
        }

        public int RootCauseID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

        public string RootCausePath
        {
            get
            {
                return mRootCausePath;
            }
        }

        public int SeverityID
        {
            get
            {
                return -1;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

		public string SeverityName
		{
			get
			{
				return mSeverityName;
			}
		}

        public int StatusID
        {
            get
            {
                return mStatusID;
            }
            // The "set" methods are not implemented as this class is read only.
            // The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }
               
        public string StatusName
        {
            get
            {
                return mStatusName;
            }
        }

		public string TargetDate
		{
			get
			{
				DateFormat.ApplyFormat(mTargetDate);
				return mTargetDate.Text;
			}
			// The "set" methods are not implemented as this class is read only.
			// The properties are implemented as the interface expects.
            set
            {
                ReadOnlyError();
            }
        }

		public DateTime TargetDateTime
		{
			get
			{
				return mTargetDate.Date;
			}
		}

        public string RaisedAgainstName
        {
            get
            {
				// A department ID of -1 means no department was set, so the supplier path is used;
				// this reads the field directly and never appends the person name.
				if(mRaisedAgainstDepartmentID == -1)
				{
					return mRaisedAgainstSupplierPath;
				}
				else
				{
					return mRaisedAgainstDepartmentPath;
				}
            }
        }

        public bool IsOverdue
        {
            get
            {
                // An empty target date is never overdue.
                return ((!mTargetDate.IsEmpty) && (DateUtilities.DateIsOverdue(mTargetDate.Date)));
            }
        }
		#endregion		
		
		#region Public methods
		public void CopyValues(IIncidentSummary incident)
		{
			SetID(incident.ID);
			
			mTargetDate.Text = incident.TargetDate;
			mDetails = incident.Details;
			mStatusName = incident.StatusName;
			mNumber = incident.Number;
			mStatusID = incident.StatusID;
			mRaisedAgainstAreaOfStandardPath = incident.RaisedAgainstAreaOfStandardPath;
			// Dates are copied as text, so they depend on the source's date formatting being
			// parseable.
			mClosedDate.Text = incident.ClosedDate;
			mClosedByPersonName = incident.ClosedByPersonName;
			mFaultCategoryPath = incident.FaultCategoryPath;
			mOwnerPersonName = incident.OwnerPersonName;
			mRaisedAgainstProcessDescription = incident.RaisedAgainstProcessDescription;
			mRaisedAgainstProductServiceDescription = incident.RaisedAgainstProductServiceDescription;
			mRaisedAgainstDepartmentPath = incident.RaisedAgainstDepartmentPath;
			mRaisedAgainstSupplierPath = incident is IncidentSummary ? ((IncidentSummary)incident).mRaisedAgainstSupplierPath : incident.RaisedAgainstSupplierPath;
			mRaisingPersonName = incident.RaisingPersonName;
			mRaisingCustomerPath = incident is IncidentSummary ? ((IncidentSummary)incident).mRaisingCustomerPath : incident.RaisingCustomerPath;
			mRaisedDate.Text = incident.RaisedDate;
			mResolutionPath = incident.ResolutionPath;
			mRootCausePath = incident.RootCausePath;
			mSeverityName = incident.SeverityName;
			mIncidentSourceTypePath = incident.IncidentSourceTypePath;
			mRaisingCustomerID = incident.RaisingCustomerID;
			mRaisingPersonID = incident.RaisingPersonID;
			mRaisingContactName = incident.RaisingContactName;
			mRaisedAgainstDepartmentID = incident.RaisedAgainstDepartmentID;
			mRaisedAgainstPersonName = incident.RaisedAgainstPersonName;
		}
		#endregion

        #region Database Interaction methods

        #region Removing

        protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Every error message returned becomes its own broken rule, keyed IncidentRule0,
			// IncidentRule1 and so on, so that keys stay unique within one delete.
			ArrayList deleteErrors = IncidentDeleter.DeleteIncident(this.ID, Number, args.Transaction);
            int i = 0;
			foreach (string deleteError in deleteErrors)
			{
				// The final true argument marks the rule as broken; an empty error list leaves the
				// broken rules unchanged.
				BrokenRules.Assert(String.Format("IncidentRule{0}", i), deleteError, "Incident",true);
				i++;
			}
		}
		#endregion

		#region Inserting
        protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			//Intentionally blank.  No inserting from this structure.
		}
		#endregion

		#region Updating
        protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			//Intentionally blank.  No updating from this structure.
		}

        protected internal override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
        {
            // The parent must implement ISupportsIncidentSummaryList; any other parent makes the
            // as-cast yield null and the call throw.
            return (parentServerObject as ISupportsIncidentSummaryList).IncidentsSummaryList.ItemByID(ID) as IncidentSummary;
        }
		#endregion

		#region Fetching
		// called to load data from database
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// Value properties
			SetID(reader.GetInt32("ID"));
			mNumber = reader.GetString("Number");
			mTargetDate = reader.GetSmartDate("TargetDate", mTargetDate.EmptyIsMin);
			mDetails = reader.GetString("Details");
			mRaisingCustomerID = reader.GetInt32("RaisingCustomerID");
			mRaisingPersonID = reader.GetInt32("RaisingPersonID");
			mRaisedAgainstDepartmentID = reader.GetInt32("RaisedAgainstDepartmentID");
			mStatusName = reader.GetString("StatusName");
			mSeverityName = reader.GetString("SeverityName");
			// Status name and status ID both come from the row; StatusID is one of the few
			// identifiers this summary keeps, alongside the raising person, raising customer and
			// raised-against department.
			mStatusID = reader.GetInt32("StatusID");
			mRaisedAgainstAreaOfStandardPath = reader.GetString("RaisedAgainstAreaOfStandardPath");
			mClosedDate = reader.GetSmartDate("ClosedDate", mClosedDate.EmptyIsMin);
			mClosedByPersonName = reader.GetString("ClosedByPersonName");

			mFaultCategoryPath = reader.GetString("FaultCategoryPath");
			mOwnerPersonName = reader.GetString("OwnerPersonName");
			mRaisedAgainstProcessDescription = reader.GetString("RaisedAgainstProcessDescription");
			mRaisedAgainstProductServiceDescription = reader.GetString("RaisedAgainstProductServiceDescription");

			mRaisedAgainstDepartmentPath = reader.GetString("RaisedAgainstDepartmentPath");
			mRaisedAgainstSupplierPath = reader.GetString("RaisedAgainstSupplierPath");
			mRaisingPersonName = reader.GetString("RaisingPersonName");
			mRaisingContactName = reader.GetString("RaisingPersonName");
			mRaisingCustomerPath = reader.GetString("RaisingCustomerPath");
			mRaisedDate = reader.GetSmartDate("RaisedDate", mRaisedDate.EmptyIsMin);
			mResolutionPath = reader.GetString("ResolutionPath");
			mRootCausePath = reader.GetString("RootCausePath");
			mIncidentSourceTypePath = reader.GetString("IncidentSourceTypePath");
			mRaisedAgainstPersonName = reader.GetString("RaisedAgainstPersonName");
			// Reads exactly 8 bytes of the Version column into VersionString.
			reader.GetBytes("Version", 0, VersionString, 0, 8);

            // Marks the object as existing so that a later save runs the delete or modify path,
            // never the insert path.
            MarkOld();
		}

        protected override CriteriaBase NewCriteria()
		{
			return new DefaultCriteria(this.ID, this.GetType());
		}


        #endregion //Fetching
        #endregion //Database Interaction methods

        #endregion //IIncidentSummary Members

        #region ReFetch
        protected override void ReFetch()
        {
            //Intentionally blank.
        }
        #endregion //Refetching

        #region IBacchusBusinessBase Members
        public override string FriendlyName
        {
            get
            {
                return ID.ToString();
            }
        }
        #endregion

    }
}
