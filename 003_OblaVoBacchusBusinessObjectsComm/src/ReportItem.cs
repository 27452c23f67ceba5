/*
 * Editable business object for a saved report definition: its title, module, owner, layout
 * streams, paper settings and a set of report-type flags. Instances are created with a new session
 * ID or loaded through the session by ID, and Fetch reads rows either by column name or by
 * position. Property setters record a change through MarkDirtyNotify only when the value differs.
 * Before saving, the simple rules check the title and the binary stream, the delayed rule queries
 * for a duplicate title, and AssignServerDefaults fills in the creator; GetParametersCollection
 * then supplies the insert or update parameters.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Data;
using CSLA;
using CSLA.Data;
using QueryBuilder = OblaVo.QueryBuilder;
using Filters = OblaVo.Filters;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Attributes;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public class ReportItem : BacchusCachableBase, IROReportItem
	{
		/// <summary>
		/// The title is trimmed only for validation and the uniqueness query; the stored and saved
		/// value keeps any surrounding spaces.
		/// </summary>
		private string mTitle = string.Empty;
		private CommonTypes.ModuleKey mModuleKey;
		/// <summary>
		/// -1 means no creator has been set yet; AssignServerDefaults replaces it with the current
		/// user's ID.
		/// </summary>
		private int mCreatedByPersonID = -1;
		private byte[] mBinaryStream;
		private string mReportStream = string.Empty;
		private ReportType mReportType;
		/// <summary>
		/// New reports start in context 1; ReportEnumerator shows a report only when the list's
		/// DataContext is zero or less, or equals this value.
		/// </summary>
		private int mDataContext = 1;
		private int mPaperKind;
		private string mPaperName = string.Empty;
		private int mPaperWidth;
		private int mPaperHeight;
		private int mReportUnit;
		private bool mLandscape;
		
		/// <summary>
		/// Maximum trimmed title length enforced by CheckSimpleRules.
		/// </summary>
		private const int TitleFieldLength = 200;

		#region Constructors

		private ReportItem()
		{
		}

		private ReportItem(int ID)
		{
			SetID(ID);
		}
		#endregion

		#region Properties
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public string Title
		{
			get
			{
				return this.mTitle;
			}
			set
			{
				if (value != mTitle)
				{
					mTitle = value;
					MarkDirtyNotify ("Title", mTitle, "");
				}
			}
		}
		public int CreatedByPersonID
		{
			get
			{
				return mCreatedByPersonID;
			}
			set
			{
				if (value != mCreatedByPersonID)
				{
					mCreatedByPersonID = value;
					MarkDirtyNotify ("CreatedByPersonID", mCreatedByPersonID, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public CommonTypes.ModuleKey ModuleKey
		{
			get
			{
				return mModuleKey;
			}
			set
			{
				if (value != mModuleKey)
				{
					mModuleKey = value;
					MarkDirtyNotify ("ModuleKey", mModuleKey, "");
				}
			}
		}
		public string ReportStream
		{
			get
			{
				return mReportStream;
			}
			set
			{
				if (value != mReportStream)
				{
					mReportStream = value;
					MarkDirtyNotify ("ReportStream", mReportStream, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.AuditLogCustomComparison(typeof(OblaVo.Bacchus.BusinessObjects.CommonTypes.ByteArrayComparer))]
		public byte[] BinaryStream
		{
			get
			{
				return mBinaryStream;
			}
			set
			{
				// The comparison is by array reference, so assigning a different array with the
				// same bytes still marks the object dirty, while changing bytes inside the current
				// array does not.
				if (value != mBinaryStream)
				{
					mBinaryStream = value;
					MarkDirtyNotify("BinaryStream", mBinaryStream, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public ReportType ReportType
		{
			get
			{
				return mReportType;
			}
			set
			{
				if (value != mReportType)
				{
					mReportType = value;
					MarkDirtyNotify ("ReportType", mReportType, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public int DataContext
		{
			get
			{
				return mDataContext;
			}
			set
			{
				if (mDataContext != value)
				{
					mDataContext = value;
					MarkDirtyNotify ("DataContext", mDataContext, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public int PaperKind
		{
			get
			{
				return mPaperKind;
			}
			set
			{
				if (mPaperKind != value)
				{
					mPaperKind = value;
					MarkDirtyNotify ("PaperKind", mPaperKind, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public string PaperName
		{
			get
			{
				return mPaperName;
			}
			set
			{
				if (mPaperName != value)
				{
					mPaperName = value;
					MarkDirtyNotify ("PaperName", mPaperName, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public int PaperWidth
		{
			get
			{
				return mPaperWidth;
			}
			set
			{
				if (mPaperWidth != value)
				{
					mPaperWidth = value;
					MarkDirtyNotify ("PaperWidth", mPaperWidth, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public int PaperHeight
		{
			get
			{
				return mPaperHeight;
			}
			set
			{
				if (mPaperHeight != value)
				{
					mPaperHeight = value;
					MarkDirtyNotify ("PaperHeight", mPaperHeight, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public int ReportUnit
		{
			get
			{
				return mReportUnit;
			}
			set
			{
				if (mReportUnit != value)
				{
					mReportUnit = value;
					MarkDirtyNotify ("ReportUnit", mReportUnit, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.Visibility(VisibilityTargets.Server)]
		public bool Landscape
		{
			get
			{
				return mLandscape;
			}
			set
			{
				if (mLandscape != value)
				{
					mLandscape = value;
					MarkDirtyNotify ("Landscape", mLandscape, "");
				}
			}
		}
		/// <summary>
		/// Each Is… property reads or sets one flag bit of ReportType, so several can be true at
		/// once; for example, setting IsListReport on a Base report leaves ReportType as Base |
		/// List, and IsBaseReport stays true.
		/// </summary>
		public bool IsBaseReport
		{
			get
			{
				return GetReportType(ReportType.Base);
			}
			set
			{
				SetReportType(ReportType.Base, value);
			}
		}
		public bool IsDetailsReport
		{
			get
			{
				return GetReportType(ReportType.Details);
			}
			set
			{
				SetReportType(ReportType.Details, value);
			}
		}
		public bool IsListReport
		{
			get
			{
				return GetReportType(ReportType.List);
			}
			set
			{
				SetReportType(ReportType.List, value);
			}
		}
		public bool IsCalendarReport
		{
			get
			{
				return GetReportType(ReportType.Calendar);
			}
			set
			{
				SetReportType(ReportType.Calendar, value);
			}
		}
		public bool IsDefaultReport
		{
			get
			{
				return GetReportType(ReportType.Default);
			}
			set
			{
				SetReportType(ReportType.Default, value);
			}
		}
		public bool IsFactorySetReport
		{
			get
			{
				return GetReportType(ReportType.FactorySet);
			}
			set
			{
				SetReportType(ReportType.FactorySet, value);
			}
		}
		public bool IsPublishedReport
		{
			get
			{
				return GetReportType(ReportType.Published);
			}
			set
			{
				SetReportType(Common.ReportType.Published, value);
			}
		}
		public bool MustUseBase
		{
			get
			{
				return GetReportType(ReportType.MustUseBase);
			}
			set
			{
				this.SetReportType(ReportType.MustUseBase, value);
			}
		}

		/// <summary>
		/// True when any bit of the given flag is set in ReportType.
		/// </summary>
		private bool GetReportType(ReportType reportType)
		{
			return (this.ReportType & reportType) != 0;
		}

		/// <summary>
		/// Changes go through the ReportType property setter, so flipping a flag marks the object
		/// dirty only when the combined value actually changes; setting a bit that is already set
		/// does nothing.
		/// </summary>
		private void SetReportType(ReportType reportType, bool value)
		{
			if (value == true)
			{
				this.ReportType |= reportType;
			}
			else
			{
				this.ReportType &= ~reportType;
			}
		}
		/// <summary>
		/// Counts stored reports with the same trimmed title, module and creator but a different
		/// ID, and returns true when a clash exists. Excluding its own ID lets an existing report
		/// be saved again under its unchanged title.
		/// </summary>
		private bool CheckTitle()
		{
			Filters.Conditions.Condition cond = new Filters.Conditions.Conjunction
				(new Filters.Conditions.Condition [] {
													new Filters.Conditions.SimpleCondition("ReportItem.Title", Filters.Conditions.Operator.EqualTo, mTitle.Trim()),
													new Filters.Conditions.SimpleCondition("ReportItem.ModuleKey", Filters.Conditions.Operator.EqualTo, (int)mModuleKey),
													new Filters.Conditions.SimpleCondition("ReportItem.CreatedByPersonID", Filters.Conditions.Operator.EqualTo, mCreatedByPersonID),
													new Filters.Conditions.SimpleCondition("ReportItem.ID", Filters.Conditions.Operator.Unequal, ID)});
			RecordsCount count = RecordsCount.GetRecordsCount(cond, "ReportItem");
			return count.Count > 0;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The ID comes from the session's NewID, so a new report has an ID before it is saved.
		/// </summary>
		public static ReportItem NewReportItem()
		{
			return new ReportItem(CSLAUtils.Session.Session2.NewID);
		}

		public static ReportItem GetReportItem(int ID)
		{
			// Loading goes through the session's GetObject with a DefaultCriteria; the as cast
			// yields null if the result is not a ReportItem.
			return CSLAUtils.Session.Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(ReportItem))) as ReportItem;
		}
		#endregion

		#region Internal methods
		internal static ReportItem GetReportItem(CSLA.Data.SafeDataReader reader)
		{
			ReportItem report = new ReportItem();
			// Rows from this path are always read by position.
			report.Fetch(reader, false);
			return report;
		}
		#endregion

		#region Data Access
		protected override void Fetch(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			// The named and positional branches read the same fields in the same order; the
			// positional branch relies on column ordinals 0 to 14 following that order.
			if (textBased)
			{
				SetID(reader.GetInt32("ID"));
				mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
				mTitle = reader.GetString("Title");
				mModuleKey = (CommonTypes.ModuleKey)reader.GetInt32("ModuleKey");
				mReportType = (ReportType)reader.GetInt32("ReportType");
				mReportStream = reader.GetString("ReportStream");
				mDataContext = reader.GetInt32("Context");
				// GetBytes with a null buffer returns the field length, which sizes the array
				// before the second call copies the bytes. A zero length leaves BinaryStream null,
				// which CheckSimpleRules reports as NoReportStream.
				long length = reader.GetBytes("BinaryStream", 0L, null, 0, 0);
				if (length > 0)
				{
					mBinaryStream = new byte[length];
					// Convert.ToInt32 throws OverflowException if the stream is longer than
					// int.MaxValue bytes.
					reader.GetBytes("BinaryStream", 0L, mBinaryStream, 0, Convert.ToInt32(length));
				}
				else
				{
					mBinaryStream = null;
				}
				mPaperKind = reader.GetInt32("PaperKind");
				mPaperName = reader.GetString("PaperName");
				mPaperWidth = reader.GetInt32("PaperWidth");
				mPaperHeight = reader.GetInt32("PaperHeight");
				mReportUnit = reader.GetInt32("ReportUnit");
				mLandscape = reader.GetBoolean("Landscape");
				// VersionString must already be an array of at least 8 bytes to receive this copy.
				reader.GetBytes("Version", 0L, VersionString, 0, 8);
			}
			else
			{
				SetID(reader.GetInt32(0));
				mCreatedByPersonID = reader.GetInt32(1);
				mTitle = reader.GetString(2);
				mModuleKey = (CommonTypes.ModuleKey)reader.GetInt32(3);
				mReportType = (ReportType)reader.GetInt32(4);
				mReportStream = reader.GetString(5);
				mDataContext = reader.GetInt32(6);
				long length = reader.GetBytes(7, 0L, null, 0, 0);
				if (length > 0)
				{
					mBinaryStream = new byte[length];
					reader.GetBytes(7, 0L, mBinaryStream, 0, Convert.ToInt32(length));
				}
				else
				{
					mBinaryStream = null;
				}
				mPaperKind = reader.GetInt32(8);
				mPaperName = reader.GetString(9);
				mPaperWidth = reader.GetInt32(10);
				mPaperHeight = reader.GetInt32(11);
				mReportUnit = reader.GetInt32(12);
				mLandscape = reader.GetBoolean(13);
				reader.GetBytes(14, 0L, VersionString, 0, 8);
			}
			// mOID is set to the loaded ID, and MarkOld flags the object as already stored, so the
			// next save is an update rather than an insert.
			mOID = ID;
			MarkOld();
		}
		
		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// The Added event is recorded after the base call, on every run of this method
			// whatever the update type.
			base.DoInsertUpdate(helper, args);
			args.AddEvent("ReportItem", "Added");
		}
		#endregion

		#region Object Overrides

		public override string FriendlyName
		{
			get
			{
				return mTitle;
			}
		}
		protected override void ReFetch()
		{
			Fetch(ID);
		}

		#endregion

		#region Business rules

		protected override void CheckDelayedRules()
		{
			// Unlike the simple rules, this check runs a count query against the stored reports.
			this.BrokenRules.Assert("TitleNotUnique", "You have already specified a report in this module with that title", "Title", CheckTitle());
			base.CheckDelayedRules();
		}

		protected override void CheckSimpleRules()
		{
			// A title of only spaces counts as missing, and the length limit applies to the
			// trimmed text: 205 characters that include 5 trailing spaces trim to 200, which is
			// not above the limit of 200, so the title passes.
			BrokenRules.Assert("NoTitleSpecified", "You must specify a title for the ReportItem", "Title", mTitle.Trim().Length == 0);
			BrokenRules.Assert("TitleLengthExceeded", string.Format("The length of the title property exceeds the maximum length of {0}", TitleFieldLength.ToString()), "Title", mTitle.Trim().Length > TitleFieldLength);
			BrokenRules.Assert("NoReportStream", "You must add report information to save a ReportItem", "BinaryStream", mBinaryStream == null);
			base.CheckSimpleRules();
		}

		protected override void AssignServerDefaults()
		{
			// A creator already set, for example through the property or CopyValuesTo, is kept;
			// only the -1 default is replaced.
			if (this.mCreatedByPersonID == -1)
			{
				mCreatedByPersonID = IdentityUtils.GetCurrentUserID();
			}
			base.AssignServerDefaults ();
		}

		#endregion

		#region Data Access extensions


		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Delete uses the base parameters; insert and update build the full list below, and
			// @ID is added only for Modify.
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			else
			{
				ArrayList parameters = new ArrayList();
				if (updateType == BusinessBaseUpdateType.Modify)
					parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@Title", this.mTitle, String.Empty, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@CreatedByPersonID", this.mCreatedByPersonID, -1, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ModuleKey", this.mModuleKey, -1, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ReportStream", this.mReportStream, null, "Sql"));
				// ReportType is passed as its integer value, which holds the combined flag bits.
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ReportType", (int)this.mReportType, null, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@Context", this.DataContext, -1, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@BinaryStream", this.mBinaryStream, null, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@PaperKind", mPaperKind, -1, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@PaperName", mPaperName, string.Empty, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@PaperWidth", mPaperWidth, -1, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@PaperHeight", mPaperHeight, -1, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@ReportUnit", mReportUnit, -1, "Sql"));
				parameters.Add(DataAccess.ConnectionFactory.GetParameter("@Landscape", mLandscape, false, "Sql"));


				return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
			}
		}

		/// <summary>
		/// Copies the other report's values into this instance without touching its ID. Fields are
		/// set directly, so no change notifications are raised, and nothing happens if dbObj is not
		/// a ReportItem.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			ReportItem report = dbObj as ReportItem;
			if (report != null)
			{
				this.mTitle = report.Title;
				this.mCreatedByPersonID = report.CreatedByPersonID;
				this.mModuleKey = report.ModuleKey;
				this.mReportStream = report.ReportStream;
				this.mReportType = report.ReportType;
				this.mPaperKind = report.PaperKind;
				this.mPaperName = report.PaperName;
				this.mPaperWidth = report.PaperWidth;
				this.mPaperHeight = report.PaperHeight;
				this.mReportUnit = report.ReportUnit;
				this.mLandscape = report.Landscape;
				this.mBinaryStream = report.BinaryStream;
			}
		}
		#endregion
	}
}
