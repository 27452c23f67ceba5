using System;
using System.Data;
using System.Collections;
using System.Security.Principal;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;

using Observer;


namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// PersonReviewBase business base class.
	/// </summary>
	/// <remarks>
	/// <p><list type="bullet">
	///   <item>
	///   <term><b>Generator version:</b></term>
	///   <description>2.3.0.0</description>
	///   <term><b>Template file:</b></term>
	///   <description>BusinessBase.CSLA.MultiDB.cst</description></item>
	///   <item>
	///   <term><b>Template file:</b></term>
	///   <description>ReferenceManagerSupport.xml</description>
	///   </item>
	/// </list></p>
	/// </remarks>
	[Serializable]
	public abstract class PersonReviewBase : BacchusBusinessBase2
	{


		#region Business Methods

		// Declare reference properties here

		protected string mDetails = string.Empty;

		/// <summary>
		/// -1 means no review type is chosen yet; the mandatory check on save relies on this.
		/// </summary>
		protected int mReviewTypeID = -1;
		protected string mReviewTypeDescription = string.Empty;

		/// <summary>
		/// -1 means no reviewer is chosen yet.
		/// </summary>
		protected int mReviewerID = -1;
		protected string mReviewerName = string.Empty;

		/// <summary>
		/// Dates start empty, so a new review is neither due nor performed and cannot be overdue.
		/// </summary>
		protected SmartDate mDueDate = new SmartDate(true);

		protected SmartDate mPerformedDate = new SmartDate(true);

		/// <summary>
		/// Read from the database and never written back; PersonIsArchived exposes it read-only.
		/// </summary>
		protected bool mPersonIsArchived = false;

		// Overridable properties (fields)

		/// <summary>
		/// Gets or sets the Details. Overridable, marked Visible
		/// </summary>
		/// <value>The Details.</value>
		[Visibility(VisibilityTargets.UI)]
		public virtual string Details
		{
			get
			{
				return this.mDetails;
			}
			set
			{
				if (value != this.mDetails)
				{
					mDetails = value;
					MarkDirtyNotify("Details", mDetails);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ReviewType.
		/// </summary>
		/// <value>The ReviewType.</value>
		public virtual int ReviewTypeID
		{
			get
			{
				return mReviewTypeID;
			}
			set
			{
				if (value != mReviewTypeID)
				{
					mReviewTypeID = value;
					MarkDirtyNotify("ReviewTypeID", mReviewTypeID);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ReviewTypeDescription. Overridable, marked Visible
		/// </summary>
		/// <value>The ReviewTypeDescription.</value>
		[Visibility(VisibilityTargets.UI), SystemKeyField("ReviewTypeID")]
		public virtual string ReviewTypeDescription
		{
			get
			{
				return this.mReviewTypeDescription;
			}
			set
			{
				if (value != this.mReviewTypeDescription)
				{
					mReviewTypeDescription = value;
					MarkDirtyNotify("ReviewTypeDescription", mReviewTypeDescription);
				}
			}
		}

		/// <summary>
		/// Gets or sets the Reviewer.
		/// </summary>
		/// <value>The Reviewer.</value>
		public virtual int ReviewerID
		{
			get
			{
				return mReviewerID;
			}
			set
			{
				if (value != mReviewerID)
				{
					mReviewerID = value;
					MarkDirtyNotify("ReviewerID", mReviewerID);
				}
			}
		}

		/// <summary>
		/// Gets or sets the ReviewerName. Overridable, marked Visible
		/// </summary>
		/// <value>The ReviewerName.</value>
		[Visibility(VisibilityTargets.UI), SystemKeyField("ReviewerID")]
		public virtual string ReviewerName
		{
			get
			{
				return this.mReviewerName;
			}
			set
			{
				if (value != this.mReviewerName)
				{
					mReviewerName = value;
					MarkDirtyNotify("ReviewerName", mReviewerName);
				}
			}
		}

		/// <summary>
		/// Gets or sets the DueDate.
		/// </summary>
		/// <value>The DueDate.</value>
		public virtual string DueDate
		{
			get
			{

				//need to start format to get only dates

				DateFormat.ApplyFormat(mDueDate);

				// The format is applied on every read so the text shows only the date part.
				return mDueDate.Text;
			}
			set
			{
				// Comparing the text means setting an equal date written differently still marks
				// the object dirty.
				if (value != mDueDate.Text)
				{
					mDueDate.Text = value;
					// The SmartDate object is passed to the notification, not the text that was
					// set.
					MarkDirtyNotify("DueDate", mDueDate);
				}
			}
		}

		/// <summary>
		/// Gets the DueDate as a <see cref="System.DateTime"/>. Overridable, marked Visible
		/// </summary>
		[Visibility(VisibilityTargets.UI)]
		public virtual DateTime DueDateTime
		{
			get
			{
				return mDueDate.Date;
			}
		}

		/// <summary>
		/// Gets or sets the PerformedDate.
		/// </summary>
		/// <value>The PerformedDate.</value>
		public virtual string PerformedDate
		{
			get
			{
				//need to start format to get only dates
				DateFormat.ApplyFormat(mPerformedDate);

				return mPerformedDate.Text;
			}
			set
			{
				if (value != mPerformedDate.Text)
				{
					mPerformedDate.Text = value;
					MarkDirtyNotify("PerformedDate", mPerformedDate);
				}
			}
		}

		/// <summary>
		/// Gets the PerformedDate as a <see cref="System.DateTime"/>. Overridable, marked Visible
		/// </summary>
		[Visibility(VisibilityTargets.UI)]
		public virtual DateTime PerformedDateTime
		{
			get
			{
				return mPerformedDate.Date;
			}
		}

		public virtual bool PersonIsArchived
		{
			get { return mPersonIsArchived; }
		}

		#region Database access

		/// <summary>
		/// Loads object by <see name="SafeDataReader"/>
		/// </summary>
		/// <param name="reader">SafeDataReader object to load data from</param>
		protected virtual void Fetch(SafeDataReader reader)
		{
			// AfterFetch runs only after every column is loaded, so overrides see a full object.
			FetchViaColumnNames(reader);

			// call AfterFetch method to add AfterFetch work
			this.AfterFetch();
		}

		/// <summary>
		/// Loads object by <see name="SafeDataReader"/>
		/// </summary>
		/// <param name="reader">SafeDataReader object to load data from</param>
		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			// The parent ID comes from the PersonID column and links the review to its person.
			SetParentID( reader.GetInt32("PersonID") );
			mDetails = reader.GetString("Details");
			mReviewTypeID = reader.GetInt32("ReviewTypeID");
			mReviewTypeDescription = reader.GetString("ReviewTypeDescription");
			mReviewerID = reader.GetInt32("ReviewerID");
			mReviewerName = reader.GetString("ReviewerName");
			// Each date keeps the empty-is-min setting of the field it replaces.
			mDueDate = reader.GetSmartDate("DueDate", mDueDate.EmptyIsMin);
			mPerformedDate = reader.GetSmartDate("PerformedDate", mPerformedDate.EmptyIsMin);
			// Reads 8 bytes of the Version column into VersionString, used when later updates are
			// checked.
			reader.GetBytes("Version", 0, VersionString, 0, 8);
			mPersonIsArchived = reader.GetBoolean("PersonIsArchived");
		}

		/// <summary>
		/// Refetch after an update is left empty on purpose; see the reasons given below.
		/// </summary>
		protected override void ReFetch()
		{
			//PersonIsArchived will be overridden by a Person only, since this is calculated
			//therefore reetching after an update would need no action
			//and reloading everything using SelectByKeyFieldSID sproc would produced an SQL
			//error due to the order by column
		}

		#endregion

		#region Custom UpdateParameters

		/// <summary>
		/// Gets custom parameter collection
		/// </summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			// The parameter order here must match the save stored procedures.
			ArrayList list = new ArrayList();

			if (updateType == BusinessBaseUpdateType.Modify)
			    list.Add(ConnectionFactory.GetParameter("@ID", ID, -1));
			list.Add(ConnectionFactory.GetParameter("@PersonID", ParentID, -1));
			list.Add(ConnectionFactory.GetParameter("@Details", mDetails, string.Empty));
			list.Add(ConnectionFactory.GetParameter("@ReviewTypeID", mReviewTypeID, -1));
			list.Add(ConnectionFactory.GetParameter("@ReviewerID", mReviewerID, -1));
			// An empty date is passed as its SmartDate DBValue so the column can be stored as
			// null.
			list.Add(ConnectionFactory.GetParameter("@DueDate", mDueDate.DBValue, null)); 
			list.Add(ConnectionFactory.GetParameter("@PerformedDate", mPerformedDate.DBValue, null)); 

			return (IDataParameter[])list.ToArray(typeof(IDataParameter));
		}

		#endregion

		#region Copy Methods

		/// <summary>
		/// Copies use the public getters, so the dates go across as formatted text and are parsed
		/// back.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			PersonReviewBase sourceObj = dbObj as PersonReviewBase;

			if (sourceObj != null)
			{
				mDetails = sourceObj.Details;
				mReviewTypeID = sourceObj.ReviewTypeID;
				mReviewTypeDescription = sourceObj.ReviewTypeDescription;
				mReviewerID = sourceObj.ReviewerID;
				mReviewerName = sourceObj.ReviewerName;
				mDueDate.Text = sourceObj.DueDate;
				mPerformedDate.Text = sourceObj.PerformedDate;
			}
		}
		#endregion


		/// <summary>
		/// Allows the business object to check the validation simple rules and report them through the tag.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			// The review type is required, so a new review with ID -1 fails validation until a
			// type is chosen.
			this.MandatoryCheck(mReviewTypeID, "ReviewTypeID");
			base.CheckSimpleRules();
		}

		




		#endregion
	}
}
