/*
 * Holds the shared data of an equipment item as a CSLA-style business object, together with its
 * activity definitions and notes as child collections. Property setters compare the new value,
 * store it, and report the change through MarkDirtyNotify, while the lookup descriptions are
 * filled only when data is loaded. GetPropertiesForType lists the query columns in exactly the
 * order FetchViaIndex reads them, and Fetch reads a row either by column name or by ordinal before
 * loading the children or leaving them to load lazily. GetParametersCollection turns the fields
 * into SQL parameters for insert and modify, and CheckSimpleRules enforces length limits and
 * required fields before the base rules run.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.DataAccess;

using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Equipment;

namespace OblaVo.Bacchus.BusinessObjects.Equipment
{
	/// <summary>
	/// Abstract base for equipment items: it cannot be created directly, and subclasses reuse its
	/// fields, its fetch and parameter logic, and GetPropertiesForType with their own type name.
	/// </summary>
	[Serializable()]
	public abstract class EquipmentItemBase : BacchusAuditableBase
	{
		#region Attributes

		/// <summary>
		/// String fields start empty and ID fields start at -1, meaning no linked record;
		/// GetParametersCollection passes the same empty string or -1 as the third argument of each
		/// parameter.
		/// </summary>
		protected string mNumber = string.Empty;
		protected string mDescription = string.Empty;
		protected string mSerialNumber = string.Empty;
		protected int mEquipmentItemTypeID = -1;
		protected string mEquipmentItemTypeDescription = string.Empty;
		protected decimal mCost = 0.00M;
		protected int mCurrencyID = -1;
		protected string mCurrencyDescription = string.Empty;
		/// <summary>
		/// Created with the CSLA SmartDate emptyIsMin flag set to true; Fetch passes EmptyIsMin
		/// back to the reader so a loaded date keeps the same empty handling.
		/// </summary>
		protected SmartDate mPurchaseDate = new SmartDate(true);
		protected int mOwnerPersonID = -1;
		protected string mOwnerPersonName = string.Empty;
		/// <summary>
		/// Defaults to false, so a new item is unavailable until IsAvailable is set.
		/// </summary>
		protected bool mIsAvailable;
		protected int mUnavailableReasonID = -1;
		protected string mUnavailableReasonDescription = string.Empty;
		protected bool mIsArchived;
		protected int mDepartmentID = -1;
		protected string mDepartmentDescription = string.Empty;
		protected int mEquipmentItemLocationID = -1;
		protected string mEquipmentItemLocationDescription = string.Empty;
		protected int mAssociatedDocumentID = -1;
		protected string mAssociatedDocumentDescription = string.Empty;
		protected int mManufacturerID = -1;
		protected string mManufacturerDescription = string.Empty;
		protected string mUserDefinedField1 = string.Empty;
		protected string mUserDefinedField2 = string.Empty;
		protected string mUserDefinedField3 = string.Empty;
		protected string mUserDefinedField4 = string.Empty;
		protected string mUserDefinedField5 = string.Empty;
		protected string mUserDefinedField6 = string.Empty;
		protected string mUserDefinedField7 = string.Empty;
		protected string mUserDefinedField8 = string.Empty;
		protected string mUserDefinedField9 = string.Empty;
		/// <summary>
		/// Creation date and creator have no public setters; they change only through Fetch or
		/// CopyValuesTo and are sent to the database only on insert.
		/// </summary>
		protected SmartDate mDateCreated = new SmartDate(true);
		protected int mCreatedByPersonID = -1;
		protected string mCreatedByPersonName = string.Empty;
		/// <summary>
		/// Starts as a new empty collection, so a new item counts as loaded; FetchChildren may
		/// later set it to null, which the ActivityDefinitions getter treats as not yet loaded.
		/// </summary>
		[AutoObserve]
		[AutoDispose()]
		protected ActivityDefinitionsCollection mActivityDefinitions
			= ActivityDefinitionsCollection.NewActivityDefinitionsCollection();
		/// <summary>
		/// Same lifecycle as mActivityDefinitions: empty for a new item, null after a lazy fetch
		/// until the Notes getter loads it.
		/// </summary>
		[AutoObserve]
		[AutoDispose()]
		protected EquipmentItemNotesCollection mNotes
			= EquipmentItemNotesCollection.NewEquipmentItemNotesCollection();

		#endregion
		#region Properties

		/// <summary>
		/// Every settable property follows this pattern: a value equal to the current one is
		/// ignored, so no change is reported; otherwise the field is stored first and
		/// MarkDirtyNotify then gets the property name, the new value and an empty string.
		/// </summary>
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string Number
		{
			get { return mNumber; }
			set
			{
				if (value != mNumber)
				{
					mNumber = value;
					MarkDirtyNotify("Number", mNumber, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string Description
		{
			get { return mDescription; }
			set
			{
				if (value != mDescription)
				{
					mDescription = value;
					MarkDirtyNotify("Description", mDescription, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string SerialNumber
		{
			get { return mSerialNumber; }
			set
			{
				if (value != mSerialNumber)
				{
					mSerialNumber = value;
					MarkDirtyNotify("SerialNumber", mSerialNumber, "");
				}
			}
		}
		public virtual int EquipmentItemTypeID
		{
			get { return mEquipmentItemTypeID; }
			set
			{
				if (value != mEquipmentItemTypeID)
				{
					mEquipmentItemTypeID = value;
					MarkDirtyNotify("EquipmentItemTypeID", mEquipmentItemTypeID, "");
				}
			}
		}
		/// <summary>
		/// Read-only: it is filled from the row by Fetch or CopyValuesTo, so setting
		/// EquipmentItemTypeID leaves this text unchanged until the item is loaded again.
		/// </summary>
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyFieldAttribute("EquipmentItemTypeID")]
		public virtual  string EquipmentItemTypeDescription
		{
			get { return mEquipmentItemTypeDescription; }
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  decimal Cost
		{
			get { return mCost; }
			set
			{
				if (value != mCost)
				{
					mCost = value;
					MarkDirtyNotify("Cost", mCost, "");
				}
			}
		}
		public virtual int CurrencyID
		{
			get { return mCurrencyID; }
			set
			{
				if (value != mCurrencyID)
				{
					mCurrencyID = value;
					MarkDirtyNotify("CurrencyID", mCurrencyID, "");
				}
			}
		}
		/// <summary>
		/// Unlike the other lookup descriptions, this one has a setter that reports changes,
		/// although the text is never written back by GetParametersCollection.
		/// </summary>
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyFieldAttribute("CurrencyID")]
		public virtual  string CurrencyDescription
		{
			get { return mCurrencyDescription; }
			set
			{
				if (value != mCurrencyDescription)
				{
					mCurrencyDescription = value;
					MarkDirtyNotify("CurrencyDescription", mCurrencyDescription, "");
				}
			}
		}
		/// <summary>
		/// Exposes the purchase date as text: the getter applies DateFormat before reading Text,
		/// and the setter compares against Text and then assigns Text so SmartDate parses the
		/// string.
		/// </summary>
		public virtual  string PurchaseDate
		{
			get { DateFormat.ApplyFormat(mPurchaseDate); return mPurchaseDate.Text; }
			set
			{
				if (value != mPurchaseDate.Text)
				{
					mPurchaseDate.Text = value;
					// The SmartDate itself, not the string, is passed as the reported value.
					MarkDirtyNotify("PurchaseDate", mPurchaseDate, "");
				}
			}
		}
		/// <summary>
		/// Returns the underlying date rather than the formatted text.
		/// </summary>
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual DateTime PurchaseDateTime
		{
			get { return mPurchaseDate.Date; }
		}
		public virtual int OwnerPersonID
		{
			get { return mOwnerPersonID; }
			set
			{
				if (value != mOwnerPersonID)
				{
					mOwnerPersonID = value;
					MarkDirtyNotify("OwnerPersonID", mOwnerPersonID, "");
				}
			}
		}
		/// <summary>
		/// This setter stores the value with no equality check and no MarkDirtyNotify call, so
		/// changing the name alone does not report a change.
		/// </summary>
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyFieldAttribute("OwnerPersonID")]
		public virtual  string OwnerPersonName
		{
			get { return mOwnerPersonName; }
			set
			{
					mOwnerPersonName = value;
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  bool IsAvailable
		{
			get { return mIsAvailable; }
			set
			{
				if (value != mIsAvailable)
				{
					mIsAvailable = value;
					MarkDirtyNotify("IsAvailable", mIsAvailable, "");
				}
			}
		}
		/// <summary>
		/// Besides storing the reason, a value other than -1 loads that UnavailableReason and
		/// copies its ArchiveAsset flag into IsArchived.
		/// </summary>
		public virtual int UnavailableReasonID
		{
			get { return mUnavailableReasonID; }
			set
			{
				if (value != mUnavailableReasonID)
				{
					mUnavailableReasonID = value;
					if(mUnavailableReasonID != -1)
					{
						// Each change to a real reason reads the reason object, so this setter can
						// fail if the lookup fails.
						UnavailableReason uReason = UnavailableReason.GetUnavailableReason(mUnavailableReasonID);
						// Goes through the IsArchived property, so a changed flag is reported
						// before UnavailableReasonID is; for example, moving from -1 to a reason
						// whose ArchiveAsset is true reports IsArchived=true and then
						// UnavailableReasonID.
						IsArchived = uReason.ArchiveAsset;
					}
					
					// Setting the reason back to -1 skips the block above, so IsArchived keeps
					// whatever value it already had.
					MarkDirtyNotify("UnavailableReasonID", mUnavailableReasonID, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyFieldAttribute("UnavailableReasonID")]
		public virtual  string UnavailableReasonDescription
		{
			get { return mUnavailableReasonDescription; }
		}
        [OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  bool IsArchived
		{
			get { return mIsArchived; }
            set {
                if (value != mIsArchived) {
                    mIsArchived = value;
                    MarkDirtyNotify("IsArchived", mIsArchived, "");
                }
            }
		}

		/// <summary>
		/// Predicts the archive flag from the current reason alone: -1 gives false, any other ID
		/// loads the reason again and returns its ArchiveAsset, whatever mIsArchived currently
		/// holds.
		/// </summary>
		public virtual bool WillBeArchivedOnSave
		{
			get
			{
				if(UnavailableReasonID != -1)
				{
					UnavailableReason uReason = UnavailableReason.GetUnavailableReason(mUnavailableReasonID);
					return uReason.ArchiveAsset;
				}
				else
				{
					return false;
				}
			}
		}

		public virtual int DepartmentID
		{
			get { return mDepartmentID; }
			set
			{
				if (value != mDepartmentID)
				{
					mDepartmentID = value;
					MarkDirtyNotify("DepartmentID", mDepartmentID, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyFieldAttribute("DepartmentID")]
		public virtual  string DepartmentDescription
		{
			get { return mDepartmentDescription; }
		}
		public virtual int EquipmentItemLocationID
		{
			get { return mEquipmentItemLocationID; }
			set
			{
				if (value != mEquipmentItemLocationID)
				{
					mEquipmentItemLocationID = value;
					MarkDirtyNotify("EquipmentItemLocationID", mEquipmentItemLocationID, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyFieldAttribute("EquipmentItemLocationID")]
		public virtual  string EquipmentItemLocationDescription
		{
			get { return mEquipmentItemLocationDescription; }
		}
		public virtual int AssociatedDocumentID
		{
			get { return mAssociatedDocumentID; }
			set
			{
				if (value != mAssociatedDocumentID)
				{
					mAssociatedDocumentID = value;
					MarkDirtyNotify("AssociatedDocumentID", mAssociatedDocumentID, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyFieldAttribute("AssociatedDocumentID")]
		public virtual  string AssociatedDocumentDescription
		{
			get { return mAssociatedDocumentDescription; }
			set
			{
				if (value != mAssociatedDocumentDescription)
				{
					mAssociatedDocumentDescription = value;
					MarkDirtyNotify("AssociatedDocumentDescription", mAssociatedDocumentDescription, "");
				}
			}
		}
		public virtual int ManufacturerID
		{
			get { return mManufacturerID; }
			set
			{
				if (value != mManufacturerID)
				{
					mManufacturerID = value;
					MarkDirtyNotify("ManufacturerID", mManufacturerID, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		[OblaVo.Bacchus.BusinessObjects.Attributes.SystemKeyFieldAttribute("ManufacturerID")]
		public virtual  string ManufacturerDescription
		{
			get { return mManufacturerDescription; }
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField1
		{
			get { return mUserDefinedField1; }
			set
			{
				if (value != mUserDefinedField1)
				{
					mUserDefinedField1 = value;
					MarkDirtyNotify("UserDefinedField1", mUserDefinedField1, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField2
		{
			get { return mUserDefinedField2; }
			set
			{
				if (value != mUserDefinedField2)
				{
					mUserDefinedField2 = value;
					MarkDirtyNotify("UserDefinedField2", mUserDefinedField2, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField3
		{
			get { return mUserDefinedField3; }
			set
			{
				if (value != mUserDefinedField3)
				{
					mUserDefinedField3 = value;
					MarkDirtyNotify("UserDefinedField3", mUserDefinedField3, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField4
		{
			get { return mUserDefinedField4; }
			set
			{
				if (value != mUserDefinedField4)
				{
					mUserDefinedField4 = value;
					MarkDirtyNotify("UserDefinedField4", mUserDefinedField4, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField5
		{
			get { return mUserDefinedField5; }
			set
			{
				if (value != mUserDefinedField5)
				{
					mUserDefinedField5 = value;
					MarkDirtyNotify("UserDefinedField5", mUserDefinedField5, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField6
		{
			get { return mUserDefinedField6; }
			set
			{
				if (value != mUserDefinedField6)
				{
					mUserDefinedField6 = value;
					MarkDirtyNotify("UserDefinedField6", mUserDefinedField6, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField7
		{
			get { return mUserDefinedField7; }
			set
			{
				if (value != mUserDefinedField7)
				{
					mUserDefinedField7 = value;
					MarkDirtyNotify("UserDefinedField7", mUserDefinedField7, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField8
		{
			get { return mUserDefinedField8; }
			set
			{
				if (value != mUserDefinedField8)
				{
					mUserDefinedField8 = value;
					MarkDirtyNotify("UserDefinedField8", mUserDefinedField8, "");
				}
			}
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual  string UserDefinedField9
		{
			get { return mUserDefinedField9; }
			set
			{
				if (value != mUserDefinedField9)
				{
					mUserDefinedField9 = value;
					MarkDirtyNotify("UserDefinedField9", mUserDefinedField9, "");
				}
			}
		}
		/// <summary>
		/// Read-only text form of the creation date, formatted by DateFormat the same way
		/// PurchaseDate is.
		/// </summary>
		public virtual  string DateCreated
		{
			get { DateFormat.ApplyFormat(mDateCreated); return mDateCreated.Text; }
		}
		[OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual DateTime DateCreatedTime
		{
			get { return mDateCreated.Date; }
		}
		/// <summary>
		/// Exposed read-only; the value comes from the row and is sent only with insert parameters.
		/// </summary>
		public virtual int CreatedByPersonID
		{
			get { return mCreatedByPersonID; }
		}
		public virtual  string CreatedByPersonName
		{
			get { return mCreatedByPersonName; }
		}
        /// <summary>
        /// Null means the children were not fetched; the first read loads them for this item and
        /// hands them to LazyLoadManager with the parent's current EditLevel, and later reads
        /// return the same instance.
        /// </summary>
        [OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual ActivityDefinitionsCollection ActivityDefinitions {
            get {
                if (mActivityDefinitions == null) {
                        mActivityDefinitions = ActivityDefinitionsCollection.GetActivityDefinitionsCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mActivityDefinitions, base.EditLevel);
                }
                return mActivityDefinitions;
            }
        }

	    /// <summary>
	    /// Lets callers check for the collection without triggering the lazy load in
	    /// ActivityDefinitions.
	    /// </summary>
	    public bool ActivityDefinitionsLoaded {
            get { return mActivityDefinitions != null; }
        }

	    /// <summary>
	    /// Lazy in the same way as ActivityDefinitions: the first read after a lazy fetch loads the
	    /// notes and passes the current EditLevel to LazyLoadManager.
	    /// </summary>
	    [OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityAttribute(OblaVo.Bacchus.BusinessObjects.Attributes.VisibilityTargets.VisibleOnAllInterface)]
		public virtual EquipmentItemNotesCollection Notes
		{
			get
			{
                if(mNotes == null)
                {
                    mNotes = EquipmentItemNotesCollection.GetEquipmentItemNotesCollection(this);
                    LazyLoadManager.CompleteLazyLoad(this, mNotes, base.EditLevel);
                }
                return mNotes;
			}
		}

        /// <summary>
        /// Reports whether the notes are in memory without loading them.
        /// </summary>
        public bool NotesLoaded {
            get { return mNotes != null; }
        }

		#endregion
		#region Static Fields

		/// <summary>
		/// Column list for plain equipment items, built with the type name "EquipmentItem".
		/// </summary>
		public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
		{
			return GetPropertiesForType("EquipmentItem");
		}

		/// <summary>
		/// Builds 37 query fields, each prefixed with typeName, so a subclass can ask for the same
		/// columns under its own type name.
		/// </summary>
		protected static OblaVo.QueryBuilder.FieldCollection GetPropertiesForType(string typeName)
		{
			FieldCollection fields = new FieldCollection();

			// The position of each field here matches the ordinal FetchViaIndex reads, from ID at
			// 0 to CreatedByPersonID.FullName at 36; adding, removing or moving a field means
			// changing FetchViaIndex the same way.
			fields.Add(new Field(string.Format("{0}.ID", typeName)));
			fields.Add(new Field(string.Format("{0}.Number", typeName)));
			fields.Add(new Field(string.Format("{0}.Description", typeName)));
			fields.Add(new Field(string.Format("{0}.SerialNumber", typeName)));
			fields.Add(new Field(string.Format("{0}.EquipmentItemTypeID", typeName)));
			// The dotted paths pull display text through a related record; this one lands at
			// ordinal 5 and becomes mEquipmentItemTypeDescription.
			fields.Add(new Field(string.Format("{0}.EquipmentItemTypeID.CalculatedPath"
			                                   , typeName)));
			fields.Add(new Field(string.Format("{0}.Cost", typeName)));
			fields.Add(new Field(string.Format("{0}.CurrencyID", typeName)));
			fields.Add(new Field(string.Format("{0}.CurrencyID.Name", typeName)));
			fields.Add(new Field(string.Format("{0}.PurchaseDate", typeName)));
			fields.Add(new Field(string.Format("{0}.OwnerPersonID", typeName)));
			fields.Add(new Field(string.Format("{0}.OwnerPersonID.FullName", typeName)));
			fields.Add(new Field(string.Format("{0}.IsAvailable", typeName)));
			fields.Add(new Field(string.Format("{0}.UnavailableReasonID", typeName)));
			fields.Add(new Field(string.Format("{0}.UnavailableReasonID.Name", typeName)));
			fields.Add(new Field(string.Format("{0}.DepartmentID", typeName)));
			fields.Add(new Field(string.Format("{0}.DepartmentID.CalculatedPath", typeName)));
			fields.Add(new Field(string.Format("{0}.EquipmentItemLocationID", typeName)));
			fields.Add(new Field(string.Format("{0}.EquipmentItemLocationID.CalculatedPath"
			                                   , typeName)));
			fields.Add(new Field(string.Format("{0}.AssociatedDocumentID", typeName)));
			fields.Add(new Field(string.Format("{0}.AssociatedDocumentID.Title", typeName)));
			fields.Add(new Field(string.Format("{0}.ManufacturerID", typeName)));
			fields.Add(new Field(string.Format("{0}.ManufacturerID.Name", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField1", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField2", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField3", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField4", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField5", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField6", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField7", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField8", typeName)));
			fields.Add(new Field(string.Format("{0}.UserDefinedField9", typeName)));
			// Ordinal 32, read by FetchViaIndex as the 8 version bytes.
			fields.Add(new Field(string.Format("{0}.Version", typeName)));
			fields.Add(new Field(string.Format("{0}.DateCreated", typeName)));
			fields.Add(new Field(string.Format("{0}.CreatedByPersonID", typeName)));
			// IsArchived comes before the creator's full name, matching ordinals 35 and 36 in
			// FetchViaIndex.
			fields.Add(new Field(string.Format("{0}.IsArchived", typeName)));
			fields.Add(new Field(string.Format("{0}.CreatedByPersonID.FullName", typeName)));
			return fields;
		}

		#endregion

		#region Factory Methods

		#endregion

		#region Constructors

		/// <summary>
		/// Protected so that only subclasses and their factory code create instances.
		/// </summary>
		protected EquipmentItemBase()
		{
		}

		#endregion

		#region System.Object Overrides

		#endregion

		#region Data Access

		/// <summary>
		/// Loads one row into the fields, by column name when textBased is true and by ordinal
		/// otherwise, then runs AfterFetch and, only if mCanView is set, handles the children.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (textBased)
			{
				FetchViaColumnNames(reader);
			}
			else
			{
				FetchViaIndex(reader);
			}

			// Runs after every scalar field is set and before any child collection is touched.
			AfterFetch();

            // Without view permission the children are left as they were, so a new-style empty
            // collection or a previous value stays in place.
            if (mCanView) {
                // textBased is passed on as the load flag: a name-based fetch loads both
                // collections at once, while an ordinal fetch leaves them to load lazily.
                FetchChildren(textBased);
            }
		}

        /// <summary>
        /// Reads each column by name, so the column order in the reader does not matter here, but
        /// every named column has to be present.
        /// </summary>
        protected virtual void FetchViaColumnNames(SafeDataReader reader)
        {
            // SetID stores the key through the base class rather than a field of this class.
            SetID(reader.GetInt32("ID"));
            mNumber = reader.GetString("Number");
            mDescription = reader.GetString("Description");
            mSerialNumber = reader.GetString("SerialNumber");
            mEquipmentItemTypeID = reader.GetInt32("EquipmentItemTypeID");
            mEquipmentItemTypeDescription = reader.GetString("EquipmentItemTypeDescription");
            mCost = reader.GetDecimal("Cost");
            mCurrencyID = reader.GetInt32("CurrencyID");
            mCurrencyDescription = reader.GetString("CurrencyDescription");
            // Reuses the current EmptyIsMin setting so the loaded date handles empty values the
            // same way as the default.
            mPurchaseDate = reader.GetSmartDate("PurchaseDate", mPurchaseDate.EmptyIsMin);
            mOwnerPersonID = reader.GetInt32("OwnerPersonID");
            mOwnerPersonName = reader.GetString("OwnerPersonName");
            mIsAvailable = reader.GetBoolean("IsAvailable");
            mUnavailableReasonID = reader.GetInt32("UnavailableReasonID");
            mUnavailableReasonDescription = reader.GetString("UnavailableReasonDescription");
            mDepartmentID = reader.GetInt32("DepartmentID");
            mDepartmentDescription = reader.GetString("DepartmentDescription");
            mEquipmentItemLocationID = reader.GetInt32("EquipmentItemLocationID");
            mEquipmentItemLocationDescription = reader.GetString("EquipmentItemLocationDescription");
            mAssociatedDocumentID = reader.GetInt32("AssociatedDocumentID");
            mAssociatedDocumentDescription = reader.GetString("AssociatedDocumentDescription");
            mManufacturerID = reader.GetInt32("ManufacturerID");
            mManufacturerDescription = reader.GetString("ManufacturerDescription");
            mUserDefinedField1 = reader.GetString("UserDefinedField1");
            mUserDefinedField2 = reader.GetString("UserDefinedField2");
            mUserDefinedField3 = reader.GetString("UserDefinedField3");
            mUserDefinedField4 = reader.GetString("UserDefinedField4");
            mUserDefinedField5 = reader.GetString("UserDefinedField5");
            mUserDefinedField6 = reader.GetString("UserDefinedField6");
            mUserDefinedField7 = reader.GetString("UserDefinedField7");
            mUserDefinedField8 = reader.GetString("UserDefinedField8");
            mUserDefinedField9 = reader.GetString("UserDefinedField9");

            // Copies 8 bytes from the Version column into the base class buffer VersionString,
            // starting at offset 0 of both.
            reader.GetBytes("Version", 0, base.VersionString, 0, 8);
            mDateCreated = reader.GetSmartDate("DateCreated", mDateCreated.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32("CreatedByPersonID");
            mIsArchived = reader.GetBoolean("IsArchived");
            mCreatedByPersonName = reader.GetString("CreatedByPersonName");
        }

        /// <summary>
        /// Reads columns by position, relying on the order laid down in GetPropertiesForType; the
        /// ordinals must stay in step with that list.
        /// </summary>
        protected virtual void FetchViaIndex(SafeDataReader reader)
        {
            SetID(reader.GetInt32(0));
            mNumber = reader.GetString(1);
            mDescription = reader.GetString(2);
            mSerialNumber = reader.GetString(3);
            mEquipmentItemTypeID = reader.GetInt32(4);
            mEquipmentItemTypeDescription = reader.GetString(5);
            mCost = reader.GetDecimal(6);
            mCurrencyID = reader.GetInt32(7);
            mCurrencyDescription = reader.GetString(8);
            mPurchaseDate = reader.GetSmartDate(9, mPurchaseDate.EmptyIsMin);
            mOwnerPersonID = reader.GetInt32(10);
            mOwnerPersonName = reader.GetString(11);
            mIsAvailable = reader.GetBoolean(12);
            mUnavailableReasonID = reader.GetInt32(13);
            mUnavailableReasonDescription = reader.GetString(14);
            mDepartmentID = reader.GetInt32(15);
            mDepartmentDescription = reader.GetString(16);
            mEquipmentItemLocationID = reader.GetInt32(17);
            mEquipmentItemLocationDescription = reader.GetString(18);
            mAssociatedDocumentID = reader.GetInt32(19);
            mAssociatedDocumentDescription = reader.GetString(20);
            mManufacturerID = reader.GetInt32(21);
            mManufacturerDescription = reader.GetString(22);
            mUserDefinedField1 = reader.GetString(23);
            mUserDefinedField2 = reader.GetString(24);
            mUserDefinedField3 = reader.GetString(25);
            mUserDefinedField4 = reader.GetString(26);
            mUserDefinedField5 = reader.GetString(27);
            mUserDefinedField6 = reader.GetString(28);
            mUserDefinedField7 = reader.GetString(29);
            mUserDefinedField8 = reader.GetString(30);
            mUserDefinedField9 = reader.GetString(31);

            // Version sits at ordinal 32, and its 8 bytes go into base.VersionString as in the
            // name-based read.
            reader.GetBytes(32, 0, base.VersionString, 0, 8);
            mDateCreated = reader.GetSmartDate(33, mDateCreated.EmptyIsMin);
            mCreatedByPersonID = reader.GetInt32(34);
            mIsArchived = reader.GetBoolean(35);
            mCreatedByPersonName = reader.GetString(36);
        }

        /// <summary>
        /// With load true both collections are fetched for this item now; with load false they are
        /// set to null so their getters load them on first access, and DoGetLazyLoadData is called.
        /// </summary>
        protected virtual void FetchChildren(bool load)
        {
            if (load)
            {
                mActivityDefinitions = OblaVo.Bacchus.BusinessObjects.Equipment.ActivityDefinitionsCollection.GetActivityDefinitionsCollection(this);
                mNotes = EquipmentItemNotesCollection.GetEquipmentItemNotesCollection(this);
            }
            else
            {
                mActivityDefinitions = null;
                mNotes = null;
                DoGetLazyLoadData();
            }
            // Runs in both branches, after the collection fields have their final values.
            RegisterToObjects();
        }

		/// <summary>
		/// Reloads the item from the database by its current ID through the base Fetch overload.
		/// </summary>
		protected override void ReFetch()
		{
			Fetch(this.ID);
		}

		/// <summary>
		/// Saves only collections that are in memory; a null collection was never loaded, so it is
		/// skipped and not forced to load during the save.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if (mActivityDefinitions != null)
			{
				mActivityDefinitions.Update(this, args);
			}
			if (mNotes != null)
			{
				mNotes.Update(this, args);
			}
		}

		protected override System.Data.IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// A delete needs nothing from this class, so the field parameters are not built.
			if (updateType == (BusinessBaseUpdateType.Delete))
				return base.GetParametersCollection(updateType);
			ArrayList parameterContainer = new ArrayList();
			// @ID is sent only when modifying; an insert leaves the key to be assigned elsewhere.
			if (updateType == BusinessBaseUpdateType.Modify) {
				parameterContainer.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
			}

			parameterContainer.Add(ConnectionFactory.GetParameter("@Number", mNumber, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@Description", mDescription, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@SerialNumber", mSerialNumber, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@EquipmentItemTypeID", mEquipmentItemTypeID, -1, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@Cost", mCost, -1, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@CurrencyID", mCurrencyID, -1, "Sql"));
			// The date goes in as its SmartDate DBValue, with null as the paired default, like the
			// creation date below.
			parameterContainer.Add(ConnectionFactory.GetParameter("@PurchaseDate", mPurchaseDate.DBValue, null, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@OwnerPersonID", mOwnerPersonID, -1, "Sql"));
			// Boolean parameters pass null as the third argument instead of -1 or an empty string.
			parameterContainer.Add(ConnectionFactory.GetParameter("@IsAvailable", mIsAvailable, null, "Sql"));
			// Only IDs are sent; none of the description fields are written, as they come from
			// related records when loading.
			parameterContainer.Add(ConnectionFactory.GetParameter("@UnavailableReasonID", mUnavailableReasonID, -1, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@DepartmentID", mDepartmentID, -1, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@EquipmentItemLocationID", mEquipmentItemLocationID, -1, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@AssociatedDocumentID", mAssociatedDocumentID, -1, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@ManufacturerID", mManufacturerID, -1, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField1", mUserDefinedField1, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField2", mUserDefinedField2, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField3", mUserDefinedField3, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField4", mUserDefinedField4, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField5", mUserDefinedField5, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField6", mUserDefinedField6, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField7", mUserDefinedField7, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField8", mUserDefinedField8, string.Empty, "Sql"));
			parameterContainer.Add(ConnectionFactory.GetParameter("@UserDefinedField9", mUserDefinedField9, string.Empty, "Sql"));
			// Creation date and creator are sent only on insert, so a modify leaves the stored
			// values as they are; an insert sends 26 parameters in all and a modify 25.
			if (updateType == BusinessBaseUpdateType.Insert) {
				parameterContainer.Add(ConnectionFactory.GetParameter("@DateCreated", mDateCreated.DBValue, null, "Sql"));
				parameterContainer.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", mCreatedByPersonID, -1, "Sql"));
			}

			parameterContainer.Add(ConnectionFactory.GetParameter("@IsArchived", mIsArchived, null, "Sql"));

			// Turns the untyped list into a typed IDataParameter array, keeping the order in which
			// parameters were added.
			return (IDataParameter[])parameterContainer.ToArray(typeof (IDataParameter));
		}

		/// <summary>
		/// Copies values from dbObj into this item, the reverse of what the method name suggests; a
		/// dbObj that is not an EquipmentItemBase leaves this item unchanged.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			// A failed cast with as gives null rather than an exception, which the check below
			// relies on.
			EquipmentItemBase equipmentItemBase = dbObj as EquipmentItemBase;
			if (equipmentItemBase != null)
			{
				// Fields are assigned directly, so none of these copies call MarkDirtyNotify; the
				// ID, version bytes and child collections are not copied.
				mNumber = equipmentItemBase.Number;
				mDescription = equipmentItemBase.Description;
				mSerialNumber = equipmentItemBase.SerialNumber;
				mEquipmentItemTypeID = equipmentItemBase.EquipmentItemTypeID;
				mEquipmentItemTypeDescription = equipmentItemBase.EquipmentItemTypeDescription;
				mCost = equipmentItemBase.Cost;
				mCurrencyID = equipmentItemBase.CurrencyID;
				mCurrencyDescription = equipmentItemBase.CurrencyDescription;
				// The date passes through the other item's formatted text and is parsed again by
				// SmartDate, so only what that text holds carries over.
				mPurchaseDate.Text = equipmentItemBase.PurchaseDate;
				mOwnerPersonID = equipmentItemBase.OwnerPersonID;
				mOwnerPersonName = equipmentItemBase.OwnerPersonName;
				mIsAvailable = equipmentItemBase.IsAvailable;
				// Assigned to the field directly, so the archive lookup in the UnavailableReasonID
				// setter does not run; IsArchived is copied separately below.
				mUnavailableReasonID = equipmentItemBase.UnavailableReasonID;
				mUnavailableReasonDescription = equipmentItemBase.UnavailableReasonDescription;
				mDepartmentID = equipmentItemBase.DepartmentID;
				mDepartmentDescription = equipmentItemBase.DepartmentDescription;
				mEquipmentItemLocationID = equipmentItemBase.EquipmentItemLocationID;
				mEquipmentItemLocationDescription = equipmentItemBase.EquipmentItemLocationDescription;
				mAssociatedDocumentID = equipmentItemBase.AssociatedDocumentID;
				mAssociatedDocumentDescription = equipmentItemBase.AssociatedDocumentDescription;
				mManufacturerID = equipmentItemBase.ManufacturerID;
				mManufacturerDescription = equipmentItemBase.ManufacturerDescription;
				mUserDefinedField1 = equipmentItemBase.UserDefinedField1;
				mUserDefinedField2 = equipmentItemBase.UserDefinedField2;
				mUserDefinedField3 = equipmentItemBase.UserDefinedField3;
				mUserDefinedField4 = equipmentItemBase.UserDefinedField4;
				mUserDefinedField5 = equipmentItemBase.UserDefinedField5;
				mUserDefinedField6 = equipmentItemBase.UserDefinedField6;
				mUserDefinedField7 = equipmentItemBase.UserDefinedField7;
				mUserDefinedField8 = equipmentItemBase.UserDefinedField8;
				mUserDefinedField9 = equipmentItemBase.UserDefinedField9;
				// Same text round trip as PurchaseDate, using the other item's DateCreated string.
				mDateCreated.Text = equipmentItemBase.DateCreated;
				mCreatedByPersonID = equipmentItemBase.CreatedByPersonID;
				mIsArchived = equipmentItemBase.IsArchived;
				mCreatedByPersonName = equipmentItemBase.CreatedByPersonName;
			}
		}

        /// <summary>
        /// Checks lengths before required fields: Number and SerialNumber allow up to 200
        /// characters, Description 2000, and each user-defined field 200.
        /// </summary>
        protected override void CheckSimpleRules() {
            CheckStringLength(mNumber, 200, "Number");
            CheckStringLength(mDescription, 2000, "Description");
            CheckStringLength(mSerialNumber, 200, "SerialNumber");
            CheckStringLength(mUserDefinedField1, 200, "UserDefinedField1");
            CheckStringLength(mUserDefinedField2, 200, "UserDefinedField2");
            CheckStringLength(mUserDefinedField3, 200, "UserDefinedField3");
            CheckStringLength(mUserDefinedField4, 200, "UserDefinedField4");
            CheckStringLength(mUserDefinedField5, 200, "UserDefinedField5");
            CheckStringLength(mUserDefinedField6, 200, "UserDefinedField6");
            CheckStringLength(mUserDefinedField7, 200, "UserDefinedField7");
            CheckStringLength(mUserDefinedField8, 200, "UserDefinedField8");
            CheckStringLength(mUserDefinedField9, 200, "UserDefinedField9");

            // Number and EquipmentItemTypeID are the only required fields checked here; the type
            // ID starts at -1 for a new item.
            MandatoryCheck(mNumber, "Number");
            MandatoryCheck(mEquipmentItemTypeID, "EquipmentItemTypeID");
            // Base rules run last, after this class's own checks.
            base.CheckSimpleRules();
        }

		#endregion
		#region Database Update

		#endregion

	}
}
