/*
 * Holds the editable fields of a training event and moves them between a database row,
 * stored-procedure parameters and another instance of the same type. Each property setter stores
 * its field and calls MarkDirtyNotify only when the new value differs, so assigning an equal value
 * leaves the object untouched. Fetch fills the fields from a SafeDataReader, either by column name
 * or by position, and then calls AfterFetch. GetParametersCollection turns the fields back into
 * parameters, and which ones it sends depends on whether the save is an insert, a modify or a
 * delete. CheckSimpleRules runs its length and mandatory checks before the base rules.
 */
using System;
using System.Data;
using CSLA;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using System.Collections;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.TrainingCommon
{

	/// <summary>
	/// This is a generated <see cref="TrainingEventBase"/> business object.
	/// This class is a root business object.
	/// </summary>
	[Serializable()]
	public abstract class TrainingEventBase : BacchusAuditableBase
	{
		#region Variable Declaration/Initialisation

		#region Attribute declarations

		protected string mTitle = String.Empty;
		protected string mDescription = String.Empty;
		/// <summary>
		/// ID fields start at -1 and their paired Description strings start empty. The descriptions
		/// are filled by the readers and by CopyValuesTo, but GetParametersCollection sends only
		/// the IDs.
		/// </summary>
		protected int mEventCategoryID = -1;
		protected string mEventCategoryDescription = String.Empty;
		/// <summary>
		/// The duration and its measure are two separate plain ints, and nothing in this class
		/// converts between them; the renew value and its measure are kept the same way.
		/// </summary>
		protected int mDuration;
		protected int m_DurationMeasure;
		protected decimal mCostPerAttendee = 0.00M;
		protected int mCurrencyID = -1;
		protected string mCurrencyDescription = String.Empty;
		protected bool mIsRenewable = false;
		protected int mRenewValue;
		protected int m_RenewMeasure;
		protected string mObjectives = String.Empty;
		protected int mUserDefinedField1;
		protected int mUserDefinedField2;
		protected string mUserDefinedField3 = String.Empty;
		protected string mUserDefinedField4 = String.Empty;
		protected int mUserDefinedField5ID = -1;
		protected string mUserDefinedField5Description = String.Empty;
		protected int mUserDefinedField6ID = -1;
		protected string mUserDefinedField6Description = String.Empty;
		protected int mDocumentID = -1;
		/// <summary>
		/// SmartDate(true) makes an empty created date count as the minimum date. Both fetch paths
		/// pass mDateCreated.EmptyIsMin back in, so a fetched date keeps that setting.
		/// </summary>
		protected SmartDate mDateCreated = new SmartDate(true);
		/// <summary>
		/// CreatedByPersonID and DateCreated have no setters, so they change only through Fetch or
		/// CopyValuesTo, and they are sent to the database only on insert.
		/// </summary>
		protected int mCreatedByPersonID = -1;

		#endregion

		#region Child Objects/Collections
		#endregion

		#endregion

		#region Constructors/Factory Methods
		/// <summary>
		/// The class is abstract, so instances come only from derived types.
		/// </summary>
		protected TrainingEventBase() {/* Prevent direct creation */}

		/*New Method not needed for Root Objects*/
		#endregion

		#region Attributes
		/// <summary>
		/// Gets and sets the Title
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual string Title
		{
			get { return mTitle ; }
			set
			{
				// The != test on strings compares contents, so assigning an equal string does
				// nothing. Null differs from the String.Empty default, so assigning null is stored
				// and raises the notification.
				if (value != mTitle)
				{
					mTitle = value;
					// The property name is passed as a string literal, so renaming the property
					// also means changing this literal.
					MarkDirtyNotify("Title", mTitle);
				}
			}
		}
		/// <summary>
		/// Gets and sets the Description
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual string Description
		{
			get { return mDescription ; }
			set
			{
				if (value != mDescription)
				{
					mDescription = value;
					MarkDirtyNotify("Description", mDescription);
				}
			}
		}
		/// <summary>
		/// Gets and sets the EventCategoryID
		/// </summary>
		public virtual int EventCategoryID
		{
			get { return mEventCategoryID ; }
			set
			{
				if (value != mEventCategoryID)
				{
					mEventCategoryID = value;
					MarkDirtyNotify("EventCategoryID", mEventCategoryID);
				}
			}
		}
		/// <summary>
		/// Gets and sets the EventCategoryDescription
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList)), SystemKeyField("EventCategoryID")]
		public virtual string EventCategoryDescription
		{
			get { return mEventCategoryDescription ; }
			set
			{
				if (value != mEventCategoryDescription)
				{
					mEventCategoryDescription = value;
					MarkDirtyNotify("EventCategoryDescription", mEventCategoryDescription);
				}
			}
		}
		/// <summary>
		/// Gets and sets the Duration
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual int Duration
		{
			get { return mDuration ; }
			set
			{
				if (value != mDuration)
				{
					mDuration = value;
					MarkDirtyNotify("Duration", mDuration);
				}
			}
		}
		/// <summary>
		/// Gets and sets the _DurationMeasure
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList), Internal = true)]
		[CLSCompliant(false)]
		public virtual int _DurationMeasure
		{
			get { return m_DurationMeasure ; }
			set
			{
				// The property and its notification name carry a leading underscore, but the
				// column read in FetchViaColumnNames and the stored-procedure parameter are both
				// named DurationMeasure, without it.
				if (value != m_DurationMeasure)
				{
					m_DurationMeasure = value;
					MarkDirtyNotify("_DurationMeasure", m_DurationMeasure);
				}
			}
		}
		/// <summary>
		/// Gets and sets the CostPerAttendee
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual decimal CostPerAttendee
		{
			get { return mCostPerAttendee ; }
			set
			{
				// Decimals compare by value, so after 10.0M has been stored, assigning 10.00M
				// counts as equal. The new scale is not kept and no notification is raised.
				if (value != mCostPerAttendee)
				{
					mCostPerAttendee = value;
					MarkDirtyNotify("CostPerAttendee", mCostPerAttendee);
				}
			}
		}
		/// <summary>
		/// Gets and sets the CurrencyID
		/// </summary>
		public virtual int CurrencyID
		{
			get { return mCurrencyID ; }
			set
			{
				if (value != mCurrencyID)
				{
					mCurrencyID = value;
					MarkDirtyNotify("CurrencyID", mCurrencyID);
				}
			}
		}
		/// <summary>
		/// Gets and sets the CurrencyDescription
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList)), SystemKeyField("CurrencyID")]
		public virtual string CurrencyDescription
		{
			get { return mCurrencyDescription ; }
			set
			{
				if (value != mCurrencyDescription)
				{
					mCurrencyDescription = value;
					MarkDirtyNotify("CurrencyDescription", mCurrencyDescription);
				}
			}
		}
		/// <summary>
		/// Gets and sets the IsRenewable
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual bool IsRenewable
		{
			get { return mIsRenewable ; }
			set
			{
				if (value != mIsRenewable)
				{
					mIsRenewable = value;
					MarkDirtyNotify("IsRenewable", mIsRenewable);
				}
			}
		}
		/// <summary>
		/// Gets and sets the RenewValue
		/// </summary>
		public virtual int RenewValue
		{
			get { return mRenewValue ; }
			set
			{
				if (value != mRenewValue)
				{
					mRenewValue = value;
					MarkDirtyNotify("RenewValue", mRenewValue);
				}
			}
		}
		/// <summary>
		/// Gets and sets the _RenewMeasure
		/// </summary>
		[CLSCompliant(false)]
		public virtual int _RenewMeasure
		{
			get { return m_RenewMeasure ; }
			set
			{
				// This property maps to the RenewMeasure column read in FetchViaColumnNames.
				if (value != m_RenewMeasure)
				{
					m_RenewMeasure = value;
					MarkDirtyNotify("_RenewMeasure", m_RenewMeasure);
				}
			}
		}
		/// <summary>
		/// Gets and sets the Objectives
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual string Objectives
		{
			get { return mObjectives ; }
			set
			{
				if (value != mObjectives)
				{
					mObjectives = value;
					MarkDirtyNotify("Objectives", mObjectives);
				}
			}
		}
		/// <summary>
		/// Gets and sets the UserDefinedField1
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual int UserDefinedField1
		{
			get { return mUserDefinedField1 ; }
			set
			{
				if (value != mUserDefinedField1)
				{
					mUserDefinedField1 = value;
					MarkDirtyNotify("UserDefinedField1", mUserDefinedField1);
				}
			}
		}
		/// <summary>
		/// Gets and sets the UserDefinedField2
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual int UserDefinedField2
		{
			get { return mUserDefinedField2 ; }
			set
			{
				if (value != mUserDefinedField2)
				{
					mUserDefinedField2 = value;
					MarkDirtyNotify("UserDefinedField2", mUserDefinedField2);
				}
			}
		}
		/// <summary>
		/// Gets and sets the UserDefinedField3
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual string UserDefinedField3
		{
			get { return mUserDefinedField3 ; }
			set
			{
				if (value != mUserDefinedField3)
				{
					mUserDefinedField3 = value;
					MarkDirtyNotify("UserDefinedField3", mUserDefinedField3);
				}
			}
		}
		/// <summary>
		/// Gets and sets the UserDefinedField4
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList))]
		public virtual string UserDefinedField4
		{
			get { return mUserDefinedField4 ; }
			set
			{
				if (value != mUserDefinedField4)
				{
					mUserDefinedField4 = value;
					MarkDirtyNotify("UserDefinedField4", mUserDefinedField4);
				}
			}
		}
		/// <summary>
		/// Gets and sets the UserDefinedField5ID
		/// </summary>
		public virtual int UserDefinedField5ID
		{
			get { return mUserDefinedField5ID ; }
			set
			{
				if (value != mUserDefinedField5ID)
				{
					mUserDefinedField5ID = value;
					MarkDirtyNotify("UserDefinedField5ID", mUserDefinedField5ID);
				}
			}
		}
		/// <summary>
		/// Gets and sets the UserDefinedField5Description
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList)), SystemKeyField("UserDefinedField5ID")]
		public virtual string UserDefinedField5Description
		{
			get { return mUserDefinedField5Description ; }
			set
			{
				if (value != mUserDefinedField5Description)
				{
					mUserDefinedField5Description = value;
					MarkDirtyNotify("UserDefinedField5Description", mUserDefinedField5Description);
				}
			}
		}
		/// <summary>
		/// Gets and sets the UserDefinedField6ID
		/// </summary>
		public virtual int UserDefinedField6ID
		{
			get { return mUserDefinedField6ID ; }
			set
			{
				if (value != mUserDefinedField6ID)
				{
					mUserDefinedField6ID = value;
					MarkDirtyNotify("UserDefinedField6ID", mUserDefinedField6ID);
				}
			}
		}
		/// <summary>
		/// Gets and sets the UserDefinedField6Description
		/// </summary>
		[VisibilityAttribute((VisibilityTargets.WebList)), SystemKeyField("UserDefinedField6ID")]
		public virtual string UserDefinedField6Description
		{
			get { return mUserDefinedField6Description ; }
			set
			{
				if (value != mUserDefinedField6Description)
				{
					mUserDefinedField6Description = value;
					MarkDirtyNotify("UserDefinedField6Description", mUserDefinedField6Description);
				}
			}
		}
		/// <summary>
		/// Gets and sets the DocumentID
		/// </summary>
		public virtual int DocumentID
		{
			get { return mDocumentID ; }
			set
			{
				if (value != mDocumentID)
				{
					mDocumentID = value;
					MarkDirtyNotify("DocumentID", mDocumentID);
				}
			}
		}
		/// <summary>
		/// Gets the DateCreated
		/// </summary>
		public virtual string DateCreated
		{
			get
			{
				// DateFormat is applied to the stored SmartDate on every read before its Text is
				// returned; CopyValuesTo reads this formatted string back into another instance.
				DateFormat.ApplyFormat(mDateCreated);
				return mDateCreated.Text;
			}
		}
		/// <summary>
		/// Gets the DateCreated as a DateTime object
		/// </summary>
		public virtual DateTime DateCreatedTime
		{
			// Returns the raw date without formatting; because EmptyIsMin is set, an empty date
			// comes back as DateTime.MinValue.
			get { return mDateCreated.Date; }
		}
		/// <summary>
		/// Gets the CreatedByPersonID
		/// </summary>
		public virtual int CreatedByPersonID { get { return mCreatedByPersonID ; } }
		#endregion

		#region Child Properties
		#endregion

		#region Query Properties
		/// <summary>
		/// Builds the select list under the TrainingEvent prefix, for example
		/// TrainingEvent.CurrencyID.Name.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			return GetPropertiesForType("TrainingEvent");
		}

		/// <summary>
		/// Each entry is typeName followed by a dotted path, so with typeName TrainingEvent the
		/// entry at index 4 is TrainingEvent.EventCategoryID.CalculatedPath. The 22 entries, in
		/// order, line up with positions 0 to 21 read by FetchViaIndex, so adding, removing or
		/// moving an entry here means changing that method as well.
		/// </summary>
		protected static FieldCollection GetPropertiesForType(string typeName)
		{
			FieldCollection fields = new FieldCollection();
			fields.Add(new Field(string.Format("{0}.ID", typeName)));
			fields.Add(new Field(string.Format("{0}.Title", typeName)));
			fields.Add(new Field(string.Format("{0}.Description", typeName)));
			fields.Add(new Field(string.Format("{0}.EventCategoryID", typeName)));
			// FetchViaIndex stores the values at the CalculatedPath and Name positions (4, 9, 17
			// and 19) in the matching Description fields.
			fields.Add(new Field(string.Format("{0}.EventCategoryID.CalculatedPath", typeName)));
			fields.Add(new Field(string.Format("{0}.Duration", typeName)));
			fields.Add(new Field(string.Format("{0}.DurationMeasure", typeName)));
			fields.Add(new Field(string.Format("{0}.CostPerAttendee", typeName)));
			fields.Add(new Field(string.Format("{0}.CurrencyID", typeName)));
			fields.Add(new Field(string.Format("{0}.CurrencyID.Name", typeName)));
			fields.Add(new Field(string.Format("{0}.IsRenewable", typeName)));
			fields.Add(new Field(string.Format("{0}.Objectives", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField1", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField2", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField3", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField4", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField5ID", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField5ID.CalculatedPath", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField6ID", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField6ID.CalculatedPath", typeName)));
			fields.Add(new Field(string.Format("{0}.DateCreated", typeName)));
			fields.Add(new Field(string.Format("{0}.CreatedByPersonID", typeName)));
			return fields;
		}

		#endregion
		#region Connection Property

		#endregion

		#region SaveAsNewTempID Method

		#endregion
		#region Fetch

		/// <summary>
		/// textBased chooses the read path: true reads columns by name and false reads them by
		/// ordinal position. AfterFetch runs after either path, once every field has been set.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
				FetchViaColumnNames(reader);
			else
				FetchViaIndex(reader);

			AfterFetch();
		}

		/// <summary>
		/// Reads each column by name, so the order of columns in the result does not matter here.
		/// </summary>
		protected virtual void FetchViaColumnNames(SafeDataReader reader)
		{
			base.SetID(reader.GetInt32("ID"));
			mTitle = reader.GetString("Title");
			mDescription = reader.GetString("Description");
			mEventCategoryID = reader.GetInt32("EventCategoryID");
			mEventCategoryDescription = reader.GetString("EventCategoryDescription");
			mDuration = reader.GetInt32("Duration");
			m_DurationMeasure = reader.GetInt32("DurationMeasure");
			mCostPerAttendee = reader.GetDecimal("CostPerAttendee");
			mCurrencyID = reader.GetInt32("CurrencyID");
			mCurrencyDescription = reader.GetString("CurrencyDescription");
			mIsRenewable = reader.GetBoolean("IsRenewable");
			mRenewValue = reader.GetInt32("RenewValue");
			m_RenewMeasure = reader.GetInt32("RenewMeasure");
			mObjectives = reader.GetString("Objectives");
			mUserDefinedField1 = reader.GetInt32("UserDefinedField1");
			mUserDefinedField2 = reader.GetInt32("UserDefinedField2");
			mUserDefinedField3 = reader.GetString("UserDefinedField3");
			mUserDefinedField4 = reader.GetString("UserDefinedField4");
			mUserDefinedField5ID = reader.GetInt32("UserDefinedField5ID");
			mUserDefinedField5Description = reader.GetString("UserDefinedField5Description");
			mUserDefinedField6ID = reader.GetInt32("UserDefinedField6ID");
			mUserDefinedField6Description = reader.GetString("UserDefinedField6Description");
			mDocumentID = reader.GetInt32("DocumentID");
			// A null DateCreated column becomes an empty SmartDate that still treats empty as the
			// minimum date, because the current EmptyIsMin value is passed through.
			mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
			mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
		}

		/// <summary>
		/// Reads by ordinal, so the columns must arrive in the order built by GetPropertiesForType:
		/// 0 is ID, 4 is the category description, 20 is DateCreated and 21 is CreatedByPersonID.
		/// </summary>
		protected virtual void FetchViaIndex(SafeDataReader reader)
		{
			base.SetID(reader.GetInt32(0));
			mTitle = reader.GetString(1);
			mDescription = reader.GetString(2);
			mEventCategoryID = reader.GetInt32(3);
			mEventCategoryDescription = reader.GetString(4);
			mDuration = reader.GetInt32(5);
			m_DurationMeasure = reader.GetInt32(6);
			mCostPerAttendee = reader.GetDecimal(7);
			mCurrencyID = reader.GetInt32(8);
			mCurrencyDescription = reader.GetString(9);
			mIsRenewable = reader.GetBoolean(10);
			mObjectives = reader.GetString(11);
			mUserDefinedField1 = reader.GetInt32(12);
			mUserDefinedField2 = reader.GetInt32(13);
			mUserDefinedField3 = reader.GetString(14);
			mUserDefinedField4 = reader.GetString(15);
			mUserDefinedField5ID = reader.GetInt32(16);
			mUserDefinedField5Description = reader.GetString(17);
			mUserDefinedField6ID = reader.GetInt32(18);
			mUserDefinedField6Description = reader.GetString(19);
			mDateCreated = reader.GetSmartDate(20, mDateCreated.EmptyIsMin);
			mCreatedByPersonID = reader.GetInt32(21);
		}

		/// <summary>
		/// Reloads the object from the database.
		/// </summary>
		protected override void ReFetch()
		{
			// Reloads through the Fetch overload that takes an ID, using the ID the base class
			// already holds.
			Fetch(base.ID);
		}

		#endregion

		#region Data Access

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);

			var parameters = new ArrayList();

			if (updateType == BusinessBaseUpdateType.Modify)
				parameters.Add(ConnectionFactory.GetParameter("@ID", ID));

			parameters.Add(ConnectionFactory.GetParameter("@Title", mTitle, string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@Description", mDescription, string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@EventCategoryID", mEventCategoryID));
			parameters.Add(ConnectionFactory.GetParameter("@Duration", mDuration));
			parameters.Add(ConnectionFactory.GetParameter("@DurationMeasure", m_DurationMeasure));
			parameters.Add(ConnectionFactory.GetParameter("@CostPerAttendee", mCostPerAttendee));
			parameters.Add(ConnectionFactory.GetParameter("@CurrencyID", mCurrencyID));
			parameters.Add(ConnectionFactory.GetParameter("@IsRenewable", mIsRenewable));
			parameters.Add(ConnectionFactory.GetParameter("@Objectives", mObjectives, string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@UserDefinedField1", mUserDefinedField1));
			parameters.Add(ConnectionFactory.GetParameter("@UserDefinedField2", mUserDefinedField2));
			parameters.Add(ConnectionFactory.GetParameter("@UserDefinedField3", mUserDefinedField3, string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@UserDefinedField4", mUserDefinedField4, string.Empty));
			parameters.Add(ConnectionFactory.GetParameter("@UserDefinedField5ID", mUserDefinedField5ID));
			parameters.Add(ConnectionFactory.GetParameter("@UserDefinedField6ID", mUserDefinedField6ID));

			if (updateType == BusinessBaseUpdateType.Insert)
			{
				// DBValue passes the SmartDate's database value rather than its formatted text.
				parameters.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue));
				parameters.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID));
			}

			// ToArray with typeof(IDataParameter) builds a typed array, which is what makes the
			// cast to IDataParameter[] valid; ToArray throws if an element cannot be cast to that
			// type.
			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

		/// <summary>
		/// Copies every field of another TrainingEventBase into this object's fields, reading them
		/// through the source's virtual properties. Writing the fields directly means no
		/// MarkDirtyNotify calls are made. If dbObj is null or not a TrainingEventBase, nothing
		/// changes, and the ID is never copied.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			var source = dbObj as TrainingEventBase;
			if (source != null)
			{
				mTitle = source.Title;
				mDescription = source.Description;
				mEventCategoryID = source.EventCategoryID;
				mEventCategoryDescription = source.EventCategoryDescription;
				mDuration = source.Duration;
				m_DurationMeasure = source._DurationMeasure;
				mCostPerAttendee = source.CostPerAttendee;
				mCurrencyID = source.CurrencyID;
				mCurrencyDescription = source.CurrencyDescription;
				mIsRenewable = source.IsRenewable;
				mRenewValue = source.RenewValue;
				m_RenewMeasure = source._RenewMeasure;
				mObjectives = source.Objectives;
				mUserDefinedField1 = source.UserDefinedField1;
				mUserDefinedField2 = source.UserDefinedField2;
				mUserDefinedField3 = source.UserDefinedField3;
				mUserDefinedField4 = source.UserDefinedField4;
				mUserDefinedField5ID = source.UserDefinedField5ID;
				mUserDefinedField5Description = source.UserDefinedField5Description;
				mUserDefinedField6ID = source.UserDefinedField6ID;
				mUserDefinedField6Description = source.UserDefinedField6Description;
				mDocumentID = source.DocumentID;
				// The created date is copied as text: the source's DateCreated property formats it
				// through DateFormat, and setting Text parses it back into this object's
				// SmartDate.
				mDateCreated.Text = source.DateCreated;
				mCreatedByPersonID = source.CreatedByPersonID;
			}
		}

		#endregion

		#region CheckRules

		/// <summary>
		/// Title, UserDefinedField3 and UserDefinedField4 are limited to 200 characters, and Title
		/// and EventCategoryID are mandatory. The base rules run after these.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			CheckStringLength(mTitle, 200, "Title");
			CheckStringLength(mUserDefinedField3, 200, "UserDefinedField3");
			CheckStringLength(mUserDefinedField4, 200, "UserDefinedField4");
			MandatoryCheck(mTitle, "Title");
			MandatoryCheck(mEventCategoryID, "EventCategoryID");

			base.CheckSimpleRules();
		}

		#endregion

		#region Other

		#endregion
	}
}
