/*
 * Represents one supplier record as a business object. It holds the supplier's scalar fields,
 * validates and persists them, and owns six child collections: contacts, notes, incident
 * summaries, attachments, standards and other subjects. Data arrives through Fetch in one of two
 * ways: by column name, with every child collection loaded at once, or by ordinal, with the
 * children left null for their property getters to load lazily. Several counts and derived values
 * are cached behind validity flags, which the lazy getters, ResetCalculatedValues, OnNotification
 * and GetCommandUpdateLogic set or clear. On save, GetParametersCollection supplies the procedure
 * parameters and DoUpdateChildCollections pushes each child collection.
 */
using System;
using System.Collections;
using System.Text;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using Observer;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.ServiceClient;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Suppliers;
using OblaVo.Bacchus.Traceability;

namespace OblaVo.Bacchus.BusinessObjects.Suppliers
{
	/// <summary>
	/// Most persistent setters follow one pattern: compare with the stored value and, only when it
	/// differs, assign and call MarkDirtyNotify with the property name. City, CountryID,
	/// ApprovalDate and County notify on every set. The path setters, IncidentWarning and
	/// CurrentFolderName assign without notifying at all.
	/// </summary>
	[Serializable()]
	[ListType(typeof(SuppliersList))]
	public class Supplier : ManagedListItemBase, ISupportAttachment, ISupplierSummary
	{

		/// <summary>
		/// Integer IDs, sort order and review period fields start at -1, and
		/// GetParametersCollection passes -1 as the third argument for each of them.
		/// AssignServerDefaults replaces a -1 category with 1 before saving.
		/// </summary>
		private int mSortOrder = -1;
		private string mReferenceNumber = string.Empty;
		private string mAddress = string.Empty;
		private string mPostCode = string.Empty;
		private string mTelephone = string.Empty;
		private string mFax = string.Empty;
		private string mWebsiteURL = string.Empty;
		private string mCompanyRegistrationNumber = string.Empty;
		private string mTaxNumber = string.Empty;
		private string mTurnover = string.Empty;
		private bool mIsInternal;
		private int mReviewPeriodDurationUnit = -1;
		private int mReviewPeriodDuration = -1;
		private int mSupplierApprovalBasisID = -1;
		private int mSupplierApprovalStatusID = -1;
		private string mBusinessScope = string.Empty;
		private string mRating = string.Empty;
		private int mSupplierCategoryID = -1;
		private string mCategoryPath = string.Empty;
		private int mSupplierUserDefinedField1ID = -1;
		private string mUserDefinedField1Path = string.Empty;
		private int mSupplierUserDefinedField2ID = -1;
		private string mUserDefinedField2Path = string.Empty;
		private int mSupplierUserDefinedField8ID = -1;
		private string mUserDefinedField8Path = string.Empty;
		private int mSupplierUserDefinedField9ID = -1;
		private string mUserDefinedField9Path = string.Empty;
		/// <summary>
		/// Stays -1 until CalcIncidentsOpenCount first runs. CountOfOpenIncidents triggers that
		/// calculation whenever mSupplierIncidentSummaryOpenCountIsValid is false.
		/// </summary>
		private int mCountOfOpenIncidents = -1;
		private string mIncidentWarning = string.Empty;
		/// <summary>
		/// Cache for CalculatedAddress. It is trusted only while mCalculatedAddressIsValid is true.
		/// </summary>
		private String mCalculatedAddress = string.Empty;
		/// <summary>
		/// Read from the AccountManagerID and AccountManager columns in Fetch. The AccountManager
		/// property is read-only, so the name only changes on fetch or in CopyValuesTo.
		/// </summary>
		public int mAccountManagerID = -1;
		public string mAccountManager = string.Empty;
		private string mCity = string.Empty;
		private int mCountryID = -1;
		private string mCountry = string.Empty;
		/// <summary>
		/// Constructed with the CSLA emptyIsMin setting true. Fetch passes this same EmptyIsMin
		/// value back when reading the column, so the setting survives a reload.
		/// </summary>
		private SmartDate mApprovalDate = new SmartDate(true);
		private string mApprovalStatusName = string.Empty;
		private string mApprovalBasisName = string.Empty;

		/// <summary>
		/// Each child collection starts as an empty new collection, so a freshly constructed
		/// Supplier reports FullyLoaded. FetchChildren later either replaces these with fetched
		/// collections or sets them to null so their getters load them on demand.
		/// </summary>
		[AutoObserve()] [AutoDispose()]
		private SupplierContactsCollection mSupplierContactsCollection = SupplierContactsCollection.NewSupplierContactsCollection();

		[AutoObserve()] [AutoDispose()]
		private SupplierNotesCollection mSupplierNotesCollection = SupplierNotesCollection.NewSupplierNotesCollection();

		[AutoObserve()] [AutoDispose()]
		private SupplierIncidentSummaryCollection mSupplierIncidentSummaryCollection = SupplierIncidentSummaryCollection.NewSupplierIncidentSummaryCollection();

		[AutoObserve()] [AutoDispose()]
		private SupplierAttachmentsCollection mSupplierAttachmentsCollection = SupplierAttachmentsCollection.NewSupplierAttachmentsCollection();

		[AutoObserve()] [AutoDispose()]
		private SupplierStandardsCollection mSupplierStandardsCollection = SupplierStandardsCollection.NewSupplierStandardsCollection();

		[AutoObserve()] [AutoDispose()]
		private SupplierOtherSubjectsCollection mSupplierOtherSubjectsCollection = SupplierOtherSubjectsCollection.NewSupplierOtherSubjectsCollection();

		// email
		private string mEmail1 = string.Empty;
		private string mEmail2 = string.Empty;
		private string mEmail3 = string.Empty;
		/// <summary>
		/// Maximum trimmed lengths enforced by CheckSimpleRules. For example, a reference number of
		/// 21 non-blank characters breaks its rule while one of 20 passes.
		/// </summary>
		private const int ReferenceNumberLength = 20;
		private const int PostCodeLength = 200;
		private const int TelephoneLength = 200;
		private const int FaxLength = 200;
		private const int WebsiteURLLength = 2000;
		private const int CompanyRegistrationNumberLength = 200;
		private const int TaxNumberLength = 200;
		private const int RatingLength = 200;
		private const int CityLength = 200;
		private const int TurnoverLength = 200;
		private const int Email1Length = 200;
		private const int Email2Length = 200;
		private const int Email3Length = 200;
		/// <summary>
		/// Limits for the free-text user-defined fields 3 to 7. Fields 1, 2, 8 and 9 are IDs with
		/// paths and have no length rule here.
		/// </summary>
		private const int SupplierUserDefinedField3Length = 200;
		private const int SupplierUserDefinedField4Length = 200;
		private const int SupplierUserDefinedField5Length = 200;
		private const int SupplierUserDefinedField6Length = 200;
		private const int SupplierUserDefinedField7Length = 200;
		private const int CountyLength = 200;

		/// <summary>
		/// Chooses which of Email1 to Email3 PrimaryEmailAddress returns, using index 0, 1 or 2.
		/// </summary>
		private int mDefaultEmailIndex = 0;
		private string mSupplierUserDefinedField3 = string.Empty;
		private string mSupplierUserDefinedField4 = string.Empty;
		private string mSupplierUserDefinedField5 = string.Empty;
		private string mSupplierUserDefinedField6 = string.Empty;
		private string mSupplierUserDefinedField7 = string.Empty;
		private string mParentCompanyDetails = string.Empty;

		private SmartDate mReviewDate = new SmartDate(true);
		/// <summary>
		/// Each validity flag here pairs with the cached value it guards. A getter recomputes the
		/// value when its flag is false and sets the flag to true afterwards. ResetCalculatedValues
		/// clears the six count and note flags but not this address flag.
		/// </summary>
		private bool mCalculatedAddressIsValid = false;

		private string mCounty = string.Empty;

		private bool mSupplierIncidentSummaryIsValid = false;
		private bool mSupplierIncidentSummaryOpenCountIsValid;
		private bool mSupplierIncidentSummaryOverdueCountIsValid;
		private int mNumberOfIncidentSummariesCount = 0;
		private int mNumberOfContacts = 0;
		private bool mContactsCountIsValid = false;
		private int mCountOfOverdueIncidents = 0;
		private bool mSupplierNoteIsValid = false;
		/// <summary>
		/// Starts at DateTime.MinValue and is only ever raised by FindLastDate, which keeps the
		/// later of its current value and each note's creation date.
		/// </summary>
		private DateTime mLastNoteDate = DateTime.MinValue;
		private string mCurrentFolderName = string.Empty;
		private int mNumberOfStandards = 0;
		private bool mStandardsCountIsValid = false;
		/// <summary>
		/// Static, so it is shared by every Supplier in the process. Each call to the reader-based
		/// GetSupplier overwrites it, and FetchChildren reads whatever the most recent call set.
		/// </summary>
		private static bool _disableLoadCalculatedField = false;

		/// <summary>
		/// Used by the reader-based GetSupplier. It calls RegisterToObjects, which FetchChildren
		/// calls again after it replaces the collections with fetched ones.
		/// </summary>
		private Supplier() : base(true)
		{
			RegisterToObjects();
		}
		/// <summary>
		/// Used by NewSupplier with a session-issued ID. Unlike the parameterless constructor, it
		/// does not call RegisterToObjects.
		/// </summary>
		private Supplier(int ID) : base(ID, true)
		{
		}

		/// <summary>
		/// True only when all six child collection fields are non-null. After a fetch by ordinal it
		/// stays false until every lazy collection getter has been read.
		/// </summary>
		public bool FullyLoaded
		{
			get
			{
				return (SupplierContactsCollectionLoaded &&
				SupplierNotesCollectionLoaded &&
				SupplierIncidentSummaryCollectionLoaded &&
				SupplierAttachmentsCollectionLoaded &&
				SupplierStandardsCollectionLoaded &&
				SupplierOtherSubjectsCollectionLoaded);
			}
		}

		/// <summary>
		/// Raw DateTime behind ApprovalDate, without the text formatting that the string property
		/// applies.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		public DateTime ApprovalDateTime
		{
			get { return mApprovalDate.Date; }
		}

		[Visibility(VisibilityTargets.Attachments)]
		public DateTime ReviewDateTime
		{
			get { return mReviewDate.Date; }
		}

		public int SortOrder
		{
			get { return mSortOrder; }
			set
			{
				if (value != mSortOrder)
				{
					mSortOrder = value;
					MarkDirtyNotify("SortOrder", mSortOrder);
				}
			}
		}



		[Visibility(VisibilityTargets.Attachments)]
		public string ReferenceNumber
		{
			get { return mReferenceNumber; }
			set
			{
				if (value != mReferenceNumber)
				{
					mReferenceNumber = value;
					MarkDirtyNotify("ReferenceNumber", mReferenceNumber);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string Address
		{
			get { return mAddress; }
			set
			{
				if (value != mAddress)
				{
					mAddress = value;
					MarkDirtyNotify("Address", mAddress);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string PostCode
		{
			get { return mPostCode; }
			set
			{
				if (value != mPostCode)
				{
					mPostCode = value;
					MarkDirtyNotify("PostCode", mPostCode);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string Telephone
		{
			get { return mTelephone; }
			set
			{
				if (value != mTelephone)
				{
					mTelephone = value;
					MarkDirtyNotify("Telephone", mTelephone);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string Fax
		{
			get { return mFax; }
			set
			{
				if (value != mFax)
				{
					mFax = value;
					MarkDirtyNotify("Fax", mFax);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string WebsiteURL
		{
			get { return mWebsiteURL; }
			set
			{
				if (value != mWebsiteURL)
				{
					mWebsiteURL = value;
					MarkDirtyNotify("WebsiteURL", mWebsiteURL);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string CompanyRegistrationNumber
		{
			get { return mCompanyRegistrationNumber; }
			set
			{
				if (value != mCompanyRegistrationNumber)
				{
					mCompanyRegistrationNumber = value;
					MarkDirtyNotify("CompanyRegistrationNumber", mCompanyRegistrationNumber);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string TaxNumber
		{
			get { return mTaxNumber; }
			set
			{
				if (value != mTaxNumber)
				{
					mTaxNumber = value;
					MarkDirtyNotify("TaxNumber", mTaxNumber);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string Turnover
		{
			get { return mTurnover; }
			set
			{
				if (value != mTurnover)
				{
					mTurnover = value;
					MarkDirtyNotify("Turnover", mTurnover);
				}
			}
		}


		[Visibility(VisibilityTargets.Attachments)]
		public bool IsInternal
		{
			get { return mIsInternal; }
			set
			{
				if (value != mIsInternal)
				{
					mIsInternal = value;
					MarkDirtyNotify("IsInternal", mIsInternal);
				}
			}
		}

		/// <summary>
		/// The ordinal Fetch reads ReviewPeriodDuration at column 19 and this unit at column 20,
		/// matching the order in which GetSelectProperties adds them.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("ReviewPeriodDuration")]
		public int ReviewPeriodDurationUnit
		{
			get { return mReviewPeriodDurationUnit; }
			set
			{
				if (value != mReviewPeriodDurationUnit)
				{
					mReviewPeriodDurationUnit = value;
					MarkDirtyNotify("ReviewPeriodDurationUnit", mReviewPeriodDurationUnit);
				}
			}
		}

		public int ReviewPeriodDuration
		{
			get { return mReviewPeriodDuration; }
			set
			{
				if (value != mReviewPeriodDuration)
				{
					mReviewPeriodDuration = value;
					MarkDirtyNotify("ReviewPeriodDuration", mReviewPeriodDuration);
				}
			}
		}

		public int SupplierApprovalBasisID
		{
			get { return mSupplierApprovalBasisID; }
			set
			{
				if (value != mSupplierApprovalBasisID)
				{
					mSupplierApprovalBasisID = value;
					MarkDirtyNotify("SupplierApprovalBasisID", mSupplierApprovalBasisID);
				}
			}
		}

		public int SupplierApprovalStatusID
		{
			get { return mSupplierApprovalStatusID; }
			set
			{
				if (value != mSupplierApprovalStatusID)
				{
					mSupplierApprovalStatusID = value;
					MarkDirtyNotify("SupplierApprovalStatusID", mSupplierApprovalStatusID);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string BusinessScope
		{
			get { return mBusinessScope; }
			set
			{
				if (value != mBusinessScope)
				{
					mBusinessScope = value;
					MarkDirtyNotify("BusinessScope", mBusinessScope);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string Rating
		{
			get { return mRating; }
			set
			{
				if (value != mRating)
				{
					mRating = value;
					MarkDirtyNotify("Rating", mRating);
				}
			}
		}

		public int SupplierCategoryID
		{
			get { return mSupplierCategoryID; }
			set
			{
				if (value != mSupplierCategoryID)
				{
					mSupplierCategoryID = value;
					MarkDirtyNotify("SupplierCategoryID", mSupplierCategoryID);
				}
			}
		}

		/// <summary>
		/// Assigns and calls MarkDirtyNotify even when the new value equals the old one, so setting
		/// the same city still marks the object dirty. CountryID and County behave the same way.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		public string City
		{
			get { return mCity; }
			set
			{
				mCity = value;
				MarkDirtyNotify("City", mCity);
			}
		}

		public int CountryID
		{
			get { return mCountryID; }
			set
			{
				mCountryID = value;
				MarkDirtyNotify("CountryID", mCountryID);
			}
		}

		/// <summary>
		/// The getter applies the shared date format to the SmartDate before returning its text, so
		/// the string depends on that format. The setter hands the text to the SmartDate and
		/// notifies on every set.
		/// </summary>
		public string ApprovalDate
		{
			get
			{
				CommonTypes.DateFormat.ApplyFormat(mApprovalDate);
				return mApprovalDate.Text;
			}
			set
			{
				mApprovalDate.Text = value;
				MarkDirtyNotify("ApprovalDate", mApprovalDate);
			}
		}

		/// <summary>
		/// Display name for CountryID. It is only set by Fetch and CopyValuesTo, so changing
		/// CountryID leaves this name as it was until the next fetch.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("CountryID")]
		public string Country
		{
			get { return mCountry; }
		}

		public int AccountManagerID
		{
			get { return mAccountManagerID; }
			set
			{
				mAccountManagerID = value;
				MarkDirtyNotify("AccountManagerID", mAccountManagerID);
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("AccountManagerID")]
		public string AccountManager
		{
			get { return mAccountManager; }
		}

		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("SupplierApprovalStatusID")]
		public string ApprovalStatusName
		{
			get { return mApprovalStatusName; }
		}

		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("SupplierApprovalBasisID")]
		public string ApprovalBasisName
		{
			get { return mApprovalBasisName; }
		}

		/// <summary>
		/// Returns the leaf segment of CategoryPath as computed by PathUtilities.GetPathLeaf.
		/// </summary>
		public string CategoryName
		{
			get { return PathUtilities.GetPathLeaf(CategoryPath); }
		}

		public int DefaultEmailIndex
		{
			get { return mDefaultEmailIndex; }
			set
			{
				if (value != mDefaultEmailIndex)
				{
					mDefaultEmailIndex = value;
					MarkDirtyNotify("DefaultEmailIndex", mDefaultEmailIndex);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string Email1
		{
			get { return mEmail1; }
			set
			{
				if (value != mEmail1)
				{
					mEmail1 = value;
					MarkDirtyNotify("Email1", mEmail1);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string Email2
		{
			get { return mEmail2; }
			set
			{
				if (value != mEmail2)
				{
					mEmail2 = value;
					MarkDirtyNotify("Email2", mEmail2);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string Email3
		{
			get { return mEmail3; }
			set
			{
				if (value != mEmail3)
				{
					mEmail3 = value;
					MarkDirtyNotify("Email3", mEmail3);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("DefaultEmailIndex")]
		public string PrimaryEmailAddress
		{
			get
			{
				switch (DefaultEmailIndex)
				{
					case 0:
						return Email1;
					case 1:
						return Email2;
					case 2:
						return Email3;
					default:
						return Email1;
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string County
		{
			get { return mCounty; }
			set
			{
				mCounty = value;
				MarkDirtyNotify("County", mCounty);
			}
		}

		/// <summary>
		/// Caps display text at 50 characters. A 60-character value becomes its first 50 characters
		/// plus "...", which is 53 in all, while a value of exactly 50 characters is returned
		/// whole.
		/// </summary>
		public string ParentCompanyDetailsTruncated
		{
			get
			{
				const int ParentCompanyDetailsLength = 50;
				if (mParentCompanyDetails.Length > ParentCompanyDetailsLength)
				{
					return mParentCompanyDetails.Substring(0, ParentCompanyDetailsLength) + "...";
				}
				else
					return ParentCompanyDetails;
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string SupplierUserDefinedField3
		{
			get { return mSupplierUserDefinedField3; }
			set
			{
				if (value != mSupplierUserDefinedField3)
				{
					mSupplierUserDefinedField3 = value;
					MarkDirtyNotify("SupplierUserDefinedField3", mSupplierUserDefinedField3);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string SupplierUserDefinedField4
		{
			get { return mSupplierUserDefinedField4; }
			set
			{
				if (value != mSupplierUserDefinedField4)
				{
					mSupplierUserDefinedField4 = value;
					MarkDirtyNotify("SupplierUserDefinedField4", mSupplierUserDefinedField4);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string SupplierUserDefinedField5
		{
			get { return mSupplierUserDefinedField5; }
			set
			{
				if (value != mSupplierUserDefinedField5)
				{
					mSupplierUserDefinedField5 = value;
					MarkDirtyNotify("", mSupplierUserDefinedField5);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string SupplierUserDefinedField6
		{
			get { return mSupplierUserDefinedField6; }
			set
			{
				if (value != mSupplierUserDefinedField6)
				{
					mSupplierUserDefinedField6 = value;
					MarkDirtyNotify("SupplierUserDefinedField6", mSupplierUserDefinedField6);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string SupplierUserDefinedField7
		{
			get { return mSupplierUserDefinedField7; }
			set
			{
				if (value != mSupplierUserDefinedField7)
				{
					mSupplierUserDefinedField7 = value;
					MarkDirtyNotify("SupplierUserDefinedField7", mSupplierUserDefinedField7);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public string ParentCompanyDetails
		{
			get { return mParentCompanyDetails; }
			set
			{
				if (value != mParentCompanyDetails)
				{
					mParentCompanyDetails = value;
					MarkDirtyNotify("ParentCompanyDetails", mParentCompanyDetails);
				}
			}
		}

		public int SupplierUserDefinedField1ID
		{
			get { return mSupplierUserDefinedField1ID; }
			set
			{
				if (value != mSupplierUserDefinedField1ID)
				{
					mSupplierUserDefinedField1ID = value;
					MarkDirtyNotify("SupplierUserDefinedField1ID", mSupplierUserDefinedField1ID);
				}
			}
		}

		/// <summary>
		/// These path setters only store text, so only the paired ID is tracked as a change. The
		/// path itself is filled by Fetch or CopyValuesTo.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("SupplierUserDefinedField1ID")]
		public string UserDefinedField1Path
		{
			get { return mUserDefinedField1Path; }
			set
			{
				mUserDefinedField1Path = value;
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("SupplierCategoryID")]
		public string CategoryPath
		{
			get { return mCategoryPath; }
			set
			{
				mCategoryPath = value;
			}
		}

		public int SupplierUserDefinedField2ID
		{
			get { return mSupplierUserDefinedField2ID; }
			set
			{
				if (value != mSupplierUserDefinedField2ID)
				{
					mSupplierUserDefinedField2ID = value;
					MarkDirtyNotify("SupplierUserDefinedField2ID", mSupplierUserDefinedField2ID);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("SupplierUserDefinedField2ID")]
		public string UserDefinedField2Path
		{
			get { return mUserDefinedField2Path; }
			set
			{
				mUserDefinedField2Path = value;
			}
		}

		public int SupplierUserDefinedField8ID
		{
			get { return mSupplierUserDefinedField8ID; }
			set
			{
				if (value != mSupplierUserDefinedField8ID)
				{
					mSupplierUserDefinedField8ID = value;
					MarkDirtyNotify("SupplierUserDefinedField8ID", mSupplierUserDefinedField8ID);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("SupplierUserDefinedField8ID")]
		public string UserDefinedField8Path
		{
			get { return mUserDefinedField8Path; }
			set
			{
				mUserDefinedField8Path = value;
			}
		}

		public int SupplierUserDefinedField9ID
		{
			get { return mSupplierUserDefinedField9ID; }
			set
			{
				if (value != mSupplierUserDefinedField9ID)
				{
					mSupplierUserDefinedField9ID = value;
					MarkDirtyNotify("SupplierUserDefinedField9ID", mSupplierUserDefinedField9ID);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		[SystemKeyField("SupplierUserDefinedField9ID")]
		public string UserDefinedField9Path
		{
			get { return mUserDefinedField9Path; }
			set
			{
				mUserDefinedField9Path = value;
			}
		}

		/// <summary>
		/// A null field means the collection has not been loaded. These Loaded flags let callers
		/// test that without triggering the lazy getter.
		/// </summary>
		public bool SupplierContactsCollectionLoaded
		{
			get { return (object)mSupplierContactsCollection != null; }
		}

		/// <summary>
		/// On first access with a null field, this loads the contacts and hands the new collection
		/// to LazyLoadManager with the current EditLevel. It then marks ContactsCount stale, so the
		/// count comes from the loaded collection rather than from the summary query.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		public SupplierContactsCollection SupplierContactsCollection
		{
			get
			{
				if (mSupplierContactsCollection == null)
				{
					mSupplierContactsCollection = SupplierContactsCollection.GetSupplierContactsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mSupplierContactsCollection, EditLevel);
					mContactsCountIsValid = false;
				}
				return mSupplierContactsCollection;
			}
		}

		public bool SupplierNotesCollectionLoaded
		{
			get { return (object)mSupplierNotesCollection != null; }
		}

		/// <summary>
		/// Follows the same lazy pattern as contacts. Clearing mSupplierNoteIsValid makes
		/// LastNoteDate rescan the freshly loaded notes.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		public SupplierNotesCollection SupplierNotesCollection
		{
			get
			{
				if (mSupplierNotesCollection == null)
				{
					mSupplierNotesCollection = SupplierNotesCollection.GetSupplierNotesCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, SupplierNotesCollection, this.EditLevel);
					mSupplierNoteIsValid = false;
				}

				return mSupplierNotesCollection;
			}
		}

		public bool SupplierAttachmentsCollectionLoaded
		{
			get { return (object)mSupplierAttachmentsCollection != null; }
		}

		/// <summary>
		/// Loads lazily but has no cached count to invalidate. GetAttachmentsCollection returns
		/// this property, so asking for attachments also triggers the load.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		public SupplierAttachmentsCollection SupplierAttachmentsCollection
		{
			get
			{
				if (mSupplierAttachmentsCollection == null)
				{
					mSupplierAttachmentsCollection = SupplierAttachmentsCollection.GetSupplierAttachmentsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mSupplierAttachmentsCollection, EditLevel);
				}
				return mSupplierAttachmentsCollection;
			}
		}

		public bool SupplierStandardsCollectionLoaded
		{
			get { return (object)mSupplierStandardsCollection != null; }
		}

		/// <summary>
		/// Clearing mStandardsCountIsValid makes StandardsCount use the loaded collection's Count
		/// instead of a value taken from the summary query.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		public SupplierStandardsCollection SupplierStandardsCollection
		{
			get
			{
				if (mSupplierStandardsCollection == null)
				{
					mSupplierStandardsCollection = SupplierStandardsCollection.GetSupplierStandardsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mSupplierStandardsCollection, EditLevel);
					mStandardsCountIsValid = false;
				}
				return mSupplierStandardsCollection;
			}
		}

		public bool SupplierIncidentSummaryCollectionLoaded
		{
			get { return (object)mSupplierIncidentSummaryCollection != null; }
		}

		/// <summary>
		/// Invalidates all three incident-derived caches: total, open and overdue. Those values may
		/// have been set by GetCommandUpdateLogic or CopyValuesTo before this collection existed.
		/// </summary>
		[Visibility(VisibilityTargets.Attachments)]
		public SupplierIncidentSummaryCollection SupplierIncidentSummaryCollection
		{
			get
			{
				if (mSupplierIncidentSummaryCollection == null)
				{
					mSupplierIncidentSummaryCollection = SupplierIncidentSummaryCollection.GetSupplierIncidentSummaryCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mSupplierIncidentSummaryCollection, EditLevel);
					mSupplierIncidentSummaryOpenCountIsValid = false;
					mSupplierIncidentSummaryOverdueCountIsValid = false;
					mSupplierIncidentSummaryIsValid = false;
				}
				return mSupplierIncidentSummaryCollection;
			}
		}

		/// <summary>
		/// Recounts open incidents on demand. Reading this forces the incident summary collection
		/// to load if its field is still null.
		/// </summary>
		public int CountOfOpenIncidents
		{
			get
			{
				if (!mSupplierIncidentSummaryOpenCountIsValid)
				{
					CalcIncidentsOpenCount();
				}
				return mCountOfOpenIncidents;
			}
		}

		/// <summary>
		/// Reading this can also load the incident summaries, because CalcIncidentOverdueCounts
		/// iterates them.
		/// </summary>
		public int CountOfOverdueIncidents
		{
			get
			{
				if (!mSupplierIncidentSummaryOverdueCountIsValid)
				{
					CalcIncidentOverdueCounts();
				}
				return mCountOfOverdueIncidents;
			}
		}

		/// <summary>
		/// Plain stored text with no dirty tracking. Fetch never reads it; only CopyValuesTo fills
		/// it.
		/// </summary>
		public string IncidentWarning
		{
			get { return mIncidentWarning; }
			set { mIncidentWarning = value; }
		}

		/// <summary>
		/// The address block is built by CalcCalculatedAddress the first time it is read and is
		/// then served from the cache.
		/// </summary>
		public string CalculatedAddress
		{
			get
			{
				if (!mCalculatedAddressIsValid)
				{
					CalcCalculatedAddress();
				}
				return mCalculatedAddress;
			}
		}

		/// <summary>
		/// The setter compares against the current formatted text, so setting the same text again
		/// does not mark the object dirty.
		/// </summary>
		public string ReviewDate
		{
			get
			{
				CommonTypes.DateFormat.ApplyFormat(mReviewDate);
				return mReviewDate.Text;
			}
			set
			{
				if (value != mReviewDate.Text)
				{
					mReviewDate.Text = value;
					MarkDirtyNotify("ReviewDate", mReviewDate);
				}
			}
		}

		[Visibility(VisibilityTargets.Attachments)]
		public SmartDate ReviewDateValue
		{
			get { return mReviewDate; }
		}

		/// <summary>
		/// Formats with the standard "g" pattern, general date with short time. With no notes, the
		/// value stays DateTime.MinValue and that date is what gets formatted.
		/// </summary>
		public string LastNoteDate
		{
			get
			{
				if (!mSupplierNoteIsValid)
				{
					FindLastDate();
				}
				return mLastNoteDate.ToString("g");
			}
		}

		public AttachmentsCollection GetAttachmentsCollection()
		{
			return SupplierAttachmentsCollection;
		}

		public bool SupplierOtherSubjectsCollectionLoaded
		{
			get { return (object)mSupplierOtherSubjectsCollection != null; }
		}

		/// <summary>
		/// Loads lazily like the other collections and has no cached count.
		/// </summary>
		[ChildCollectionName("OtherSubject")]
		[Visibility(VisibilityTargets.Attachments)]
		public SupplierOtherSubjectsCollection SupplierOtherSubjectsCollection
		{
			get
			{
				if (mSupplierOtherSubjectsCollection == null)
				{
					mSupplierOtherSubjectsCollection = SupplierOtherSubjectsCollection.GetSupplierOtherSubjectsCollection(this);
					LazyLoadManager.CompleteLazyLoad(this, mSupplierOtherSubjectsCollection, EditLevel);
				}
				return mSupplierOtherSubjectsCollection;
			}
		}
		/// <summary>
		/// The count may already have been filled by GetCommandUpdateLogic without loading the
		/// collection. Otherwise, reading this loads the incident summaries and caches their Count.
		/// </summary>
		public int IncidentSummariesCount
		{
			get
			{
				if (!mSupplierIncidentSummaryIsValid)
				{
					mNumberOfIncidentSummariesCount = SupplierIncidentSummaryCollection.Count;
					mSupplierIncidentSummaryIsValid = true;
				}
				return mNumberOfIncidentSummariesCount;
			}
		}
		/// <summary>
		/// Uses the collection's FilteredContactCount rather than Count, so this number can differ
		/// from the number of items in SupplierContactsCollection.
		/// </summary>
		public int ContactsCount
		{
			get
			{
				if (!mContactsCountIsValid)
				{
					mNumberOfContacts = SupplierContactsCollection.FilteredContactCount;
					mContactsCountIsValid = true;
				}

				return mNumberOfContacts;
			}
		}

		public int StandardsCount
		{
			get
			{
				if (!mStandardsCountIsValid)
				{
					mNumberOfStandards = SupplierStandardsCollection.Count;
					mStandardsCountIsValid = true;
				}

				return mNumberOfStandards;
			}
		}

		/// <summary>
		/// Plain stored value. It is not read, written or dirty-tracked by any persistence code
		/// here.
		/// </summary>
		public string CurrentFolderName
		{
			get { return mCurrentFolderName; }
			set
			{
				mCurrentFolderName = value;
			}
		}

		/// <summary>
		/// Records a Person entry with the given ID in UpdatedList. UpdateAssociatedContacts calls
		/// this for every contact when the supplier is valid.
		/// </summary>
		internal void AddPersonUpdatedObject(int mID)
		{
			UpdatedObject updatedObject = new UpdatedObject();
			updatedObject.TypeName = "Person";
			updatedObject.ID = mID;
			UpdatedList.Add(updatedObject);
		}

		/// <summary>
		/// An incident counts as overdue when it has a non-blank TargetDate whose date part is
		/// before today and its status is not Closed. An open summary due yesterday counts. One due
		/// today, or one already closed, does not.
		/// </summary>
		public void CalcIncidentOverdueCounts()
		{
			mCountOfOverdueIncidents = 0;

			foreach (SupplierIncidentSummary incidentSummary in SupplierIncidentSummaryCollection)
			{
				// Summaries with a blank or whitespace TargetDate are skipped before
				// TargetDateTime is read.
				if (incidentSummary.TargetDate.Trim().Length > 0)
				{
					DateTime targetDate = incidentSummary.TargetDateTime;
					targetDate = targetDate.Date;
					if (targetDate.CompareTo(DateTime.Today) < 0 && incidentSummary.StatusID != (int)SystemIncidentStatus.Closed)
					{
						mCountOfOverdueIncidents++;
					}
				}
			}

			mSupplierIncidentSummaryOverdueCountIsValid = true;
		}

		/// <summary>
		/// mLastNoteDate is not reset first, so the result is the latest of every note date seen
		/// across calls and the starting MinValue.
		/// </summary>
		public void FindLastDate()
		{
			foreach (SupplierNote mSupplierNote in SupplierNotesCollection)
			{
				DateTime noteDate = mSupplierNote.DateCreatedDateTime;
				if (noteDate.CompareTo(mLastNoteDate) > 0)
				{
					mLastNoteDate = noteDate;
				}
			}

			mSupplierNoteIsValid = true;
		}

		/// <summary>
		/// An empty SmartDate is never overdue, so a supplier with no review date raises no review
		/// warning.
		/// </summary>
		private bool DateIsOverdue(SmartDate dateTime)
		{
			if (dateTime.IsEmpty)
			{
				return false;
			}
			else
			{
				return DateIsOverdue(dateTime.Date);
			}
		}

		/// <summary>
		/// A value with a time part is compared to the current moment, and a value at midnight to
		/// today's date. Something due today at 14:30 is overdue from just after 14:30. Something
		/// due today with no time only becomes overdue tomorrow.
		/// </summary>
		private bool DateIsOverdue(DateTime dateTime)
		{
			if (dateTime.TimeOfDay.Ticks > 0)
			{
				return (dateTime.CompareTo(DateTime.Now) < 0);
			}
			else
			{
				return (dateTime.CompareTo(DateTime.Today) < 0);
			}
		}

		/// <summary>
		/// Counts every summary whose status is not Closed, whatever its target date.
		/// </summary>
		private void CalcIncidentsOpenCount()
		{
			mCountOfOpenIncidents = 0;

			foreach (SupplierIncidentSummary incidentSummary in SupplierIncidentSummaryCollection)
			{
				if (incidentSummary.StatusID != (int)SystemIncidentStatus.Closed)
				{
					mCountOfOpenIncidents++;
				}
			}
			mSupplierIncidentSummaryOpenCountIsValid = true;
		}

		/// <summary>
		/// Merges incident summaries only when both objects share an ID, the other object has its
		/// summaries loaded, and this object's collection field is already non-null. It never
		/// triggers a load on this object.
		/// </summary>
		public void UpdateFromSupplier(Supplier updatedSupplier)
		{
			if (updatedSupplier.ID == this.ID)
			{
				if (updatedSupplier.SupplierIncidentSummaryCollectionLoaded)
				{
					if (this.mSupplierIncidentSummaryCollection != null)
					{
						this.mSupplierIncidentSummaryCollection.UpdateFromIncident(updatedSupplier.SupplierIncidentSummaryCollection);
					}
				}
			}
		}

		/// <summary>
		/// Joins Address, City, Country and PostCode with Environment.NewLine and does no trimming,
		/// so blank parts leave empty lines. For example, an empty City yields the address, an
		/// empty line, the country, then the post code.
		/// </summary>
		private void CalcCalculatedAddress()
		{
			StringBuilder calcAddress = new StringBuilder();

			calcAddress.AppendFormat("{0}{1}{2}{3}{4}{5}{6}"
				, this.Address
				, Environment.NewLine
				, this.City
				, Environment.NewLine
				, this.Country
				, Environment.NewLine
				, this.PostCode);

			mCalculatedAddress = calcAddress.ToString();
			mCalculatedAddressIsValid = true;
		}

		/// <summary>
		/// Creates an unsaved supplier with a new session ID. Its child collections are the empty
		/// ones from the field initializers.
		/// </summary>
		public static Supplier NewSupplier()
		{
			return new Supplier((Session2.NewID));
		}

		/// <summary>
		/// Fetches through the session with criteria built from the ID and this type. The as cast
		/// yields null if the session returns something other than a Supplier.
		/// </summary>
		public static Supplier GetSupplier(int ID)
		{
			return Session2.Instance().GetObject(new BacchusBusinessBase2.DefaultCriteria(ID, typeof(Supplier))) as Supplier;
		}

		/// <summary>
		/// Sets the shared static flag before fetching, then fetches by ordinal with textBased
		/// false. Child collections are therefore left for lazy loading, and the count query runs
		/// unless the flag is true.
		/// </summary>
		internal static Supplier GetSupplier(SafeDataReader reader, bool disableLoadCalculatedField)
		{
			_disableLoadCalculatedField = disableLoadCalculatedField;
			Supplier supplier = new Supplier();
			supplier.Fetch(reader, false);
			return supplier;
		}

		/// <summary>
		/// Column order matters here. The ordinal branch of Fetch reads these fields in the order
		/// they are added, from ordinal 8 onward, so inserting or moving a field here needs the
		/// same change there.
		/// </summary>
		public static FieldCollection GetSelectProperties()
		{
			FieldCollection fields = ManagedListItemBase.GetSelectProperties(typeof(Supplier).Name, true);
			fields.Add("Supplier.SortOrder");
			fields.Add("Supplier.ReferenceNumber");
			fields.Add("Supplier.Address");
			fields.Add("Supplier.PostCode");
			fields.Add("Supplier.Telephone");
			fields.Add("Supplier.Fax");
			fields.Add("Supplier.WebsiteURL");
			fields.Add("Supplier.CompanyRegistrationNumber");
			fields.Add("Supplier.TaxNumber");
			fields.Add("Supplier.Turnover");
			fields.Add("Supplier.IsInternal");
			fields.Add("Supplier.ReviewPeriodDuration");
			fields.Add("Supplier.ReviewPeriodDurationUnit");
			fields.Add("Supplier.SupplierApprovalBasisID");
			fields.Add("Supplier.SupplierApprovalBasisID.Name");
			fields.Add("Supplier.SupplierApprovalStatusID");
			fields.Add("Supplier.SupplierApprovalStatusID.Name");
			fields.Add("Supplier.BusinessScope");
			fields.Add("Supplier.Rating");
			fields.Add("Supplier.SupplierCategoryID");
			fields.Add("Supplier.SupplierCategoryID.CalculatedPath");
			fields.Add("Supplier.SupplierUserDefinedField1ID");
			fields.Add("Supplier.SupplierUserDefinedField1ID.CalculatedPath");
			fields.Add("Supplier.SupplierUserDefinedField2ID");
			fields.Add("Supplier.SupplierUserDefinedField2ID.CalculatedPath");
			fields.Add("Supplier.SupplierUserDefinedField3");
			fields.Add("Supplier.SupplierUserDefinedField4");
			fields.Add("Supplier.SupplierUserDefinedField5");
			fields.Add("Supplier.SupplierUserDefinedField6");
			fields.Add("Supplier.SupplierUserDefinedField7");
			fields.Add("Supplier.SupplierUserDefinedField8ID");
			fields.Add("Supplier.SupplierUserDefinedField8ID.CalculatedPath");
			fields.Add("Supplier.SupplierUserDefinedField9ID");
			fields.Add("Supplier.SupplierUserDefinedField9ID.CalculatedPath");
			fields.Add("Supplier.City");
			fields.Add("Supplier.CountryID");
			fields.Add("Supplier.CountryID.Name");
			fields.Add("Supplier.AccountManagerID");
			fields.Add("Supplier.AccountManagerID.FullName");
			fields.Add("Supplier.ApprovalDate");
			fields.Add("Supplier.Email1");
			fields.Add("Supplier.Email2");
			fields.Add("Supplier.Email3");
			fields.Add("Supplier.DefaultEmailIndex");
			fields.Add("Supplier.ParentCompanyDetails");
			fields.Add("Supplier.ReviewDate");
			fields.Add("Supplier.County");
			return fields;
		}

		/// <summary>
		/// textBased chooses between two paths. True reads by column name and fetches every child
		/// collection at once. False reads by ordinal and leaves the children null for lazy
		/// loading. AfterFetch runs before the children are handled, and the children are handled
		/// only when mCanView is true.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			base.Fetch(reader, textBased);
			if (textBased)
			{
				mSortOrder = reader.GetInt32("SortOrder");
				mReferenceNumber = reader.GetString("ReferenceNumber");
				mAddress = reader.GetString("Address");
				mPostCode = reader.GetString("PostCode");
				mTelephone = reader.GetString("Telephone");
				mFax = reader.GetString("Fax");
				mWebsiteURL = reader.GetString("WebsiteURL");
				mCompanyRegistrationNumber = reader.GetString("CompanyRegistrationNumber");
				mTaxNumber = reader.GetString("TaxNumber");
				mTurnover = reader.GetString("Turnover");
				mIsInternal = reader.GetBoolean("IsInternal");
				mReviewPeriodDurationUnit = reader.GetInt32("ReviewPeriodDurationUnit");
				mReviewPeriodDuration = reader.GetInt32("ReviewPeriodDuration");
				mSupplierApprovalBasisID = reader.GetInt32("SupplierApprovalBasisID");
				mApprovalBasisName = reader.GetString("ApprovalBasisName");
				mSupplierApprovalStatusID = reader.GetInt32("SupplierApprovalStatusID");
				mApprovalStatusName = reader.GetString("ApprovalStatusName");
				mBusinessScope = reader.GetString("BusinessScope");
				mRating = reader.GetString("Rating");
				mSupplierCategoryID = reader.GetInt32("SupplierCategoryID");
				mCategoryPath = reader.GetString("CategoryPath");
				mSupplierUserDefinedField1ID = reader.GetInt32("SupplierUserDefinedField1ID");
				mUserDefinedField1Path = reader.GetString("SupplierUserDefinedField1Path");
				mSupplierUserDefinedField2ID = reader.GetInt32("SupplierUserDefinedField2ID");
				mUserDefinedField2Path = reader.GetString("SupplierUserDefinedField2Path");
				mSupplierUserDefinedField3 = reader.GetString("SupplierUserDefinedField3");
				mSupplierUserDefinedField4 = reader.GetString("SupplierUserDefinedField4");
				mSupplierUserDefinedField5 = reader.GetString("SupplierUserDefinedField5");
				mSupplierUserDefinedField6 = reader.GetString("SupplierUserDefinedField6");
				mSupplierUserDefinedField7 = reader.GetString("SupplierUserDefinedField7");
				mSupplierUserDefinedField8ID = reader.GetInt32("SupplierUserDefinedField8ID");
				mUserDefinedField8Path = reader.GetString("SupplierUserDefinedField8Path");
				mSupplierUserDefinedField9ID = reader.GetInt32("SupplierUserDefinedField9ID");
				mUserDefinedField9Path = reader.GetString("SupplierUserDefinedField9Path");
				mCity = reader.GetString("City");
				mCountryID = reader.GetInt32("CountryID");
				mCountry = reader.GetString("Country");
				mAccountManagerID = reader.GetInt32("AccountManagerID");
				mAccountManager = reader.GetString("AccountManager");
				mApprovalDate = reader.GetSmartDate("ApprovalDate", mApprovalDate.EmptyIsMin);
				mEmail1 = reader.GetString("Email1");
				mEmail2 = reader.GetString("Email2");
				mEmail3 = reader.GetString("Email3");
				mDefaultEmailIndex = reader.GetInt32("DefaultEmailIndex");
				mParentCompanyDetails = reader.GetString("ParentCompanyDetails");
				mReviewDate = reader.GetSmartDate("ReviewDate", mReviewDate.EmptyIsMin);
				mCounty = reader.GetString("County");
			}
			else
			{
				// Ordinals follow the order of GetSelectProperties, starting at 8. Each name with
				// a .Name, .CalculatedPath or .FullName suffix occupies the slot straight after
				// its ID.
				mSortOrder = reader.GetInt32(8);
				mReferenceNumber = reader.GetString(9);
				mAddress = reader.GetString(10);
				mPostCode = reader.GetString(11);
				mTelephone = reader.GetString(12);
				mFax = reader.GetString(13);
				mWebsiteURL = reader.GetString(14);
				mCompanyRegistrationNumber = reader.GetString(15);
				mTaxNumber = reader.GetString(16);
				mTurnover = reader.GetString(17);
				mIsInternal = reader.GetBoolean(18);
				mReviewPeriodDuration = reader.GetInt32(19);
				mReviewPeriodDurationUnit = reader.GetInt32(20);
				mSupplierApprovalBasisID = reader.GetInt32(21);
				mApprovalBasisName = reader.GetString(22);
				mSupplierApprovalStatusID = reader.GetInt32(23);
				mApprovalStatusName = reader.GetString(24);
				mBusinessScope = reader.GetString(25);
				mRating = reader.GetString(26);
				mSupplierCategoryID = reader.GetInt32(27);
				mCategoryPath = reader.GetString(28);
				mSupplierUserDefinedField1ID = reader.GetInt32(29);
				mUserDefinedField1Path = reader.GetString(30);
				mSupplierUserDefinedField2ID = reader.GetInt32(31);
				mUserDefinedField2Path = reader.GetString(32);
				mSupplierUserDefinedField3 = reader.GetString(33);
				mSupplierUserDefinedField4 = reader.GetString(34);
				mSupplierUserDefinedField5 = reader.GetString(35);
				mSupplierUserDefinedField6 = reader.GetString(36);
				mSupplierUserDefinedField7 = reader.GetString(37);
				mSupplierUserDefinedField8ID = reader.GetInt32(38);
				mUserDefinedField8Path = reader.GetString(39);
				mSupplierUserDefinedField9ID = reader.GetInt32(40);
				mUserDefinedField9Path = reader.GetString(41);
				mCity = reader.GetString(42);
				mCountryID = reader.GetInt32(43);
				mCountry = reader.GetString(44);
				mAccountManagerID = reader.GetInt32(45);
				mAccountManager = reader.GetString(46);
				mApprovalDate = reader.GetSmartDate(47, mApprovalDate.EmptyIsMin);
				mEmail1 = reader.GetString(48);
				mEmail2 = reader.GetString(49);
				mEmail3 = reader.GetString(50);
				mDefaultEmailIndex = reader.GetInt32(51);
				mParentCompanyDetails = reader.GetString(52);
				mReviewDate = reader.GetSmartDate(53, mReviewDate.EmptyIsMin);
				mCounty = reader.GetString(54);
			}

			AfterFetch();

			// When mCanView is false, FetchChildren is skipped, so the collection fields keep
			// whatever they held before Fetch.
			if (mCanView)
			{
				FetchChildren(textBased);
			}
		}

		/// <summary>
		/// With load true, this replaces all six collections with fetched ones and calls
		/// RegisterToObjects for them. Otherwise it sets them to null so their getters load them
		/// later, and fills the summary counts with one query unless the shared static flag
		/// disables it.
		/// </summary>
		private void FetchChildren(bool load)
		{
			if (load)
			{
				mSupplierContactsCollection = SupplierContactsCollection.GetSupplierContactsCollection(this);
				mSupplierNotesCollection = SupplierNotesCollection.GetSupplierNotesCollection(this);
				mSupplierIncidentSummaryCollection = SupplierIncidentSummaryCollection.GetSupplierIncidentSummaryCollection(this);
				mSupplierAttachmentsCollection = SupplierAttachmentsCollection.GetSupplierAttachmentsCollection(this);
				mSupplierStandardsCollection = SupplierStandardsCollection.GetSupplierStandardsCollection(this);
				mSupplierOtherSubjectsCollection = SupplierOtherSubjectsCollection.GetSupplierOtherSubjectsCollection(this);
				RegisterToObjects();
			}
			else
			{
				mSupplierContactsCollection = null;
				mSupplierNotesCollection = null;
				mSupplierIncidentSummaryCollection = null;
				mSupplierAttachmentsCollection = null;
				mSupplierStandardsCollection = null;
				mSupplierOtherSubjectsCollection = null;

				if (!_disableLoadCalculatedField)
				{
					GetCommandUpdateLogic();
				}
			}
		}

		/// <summary>
		/// Runs SelectSupplierUpdateData for this ID to read the cached counts. The first row of
		/// the first result set gives the incident summary count. The first row of the next result
		/// set gives the contact count, and its second row gives the standards count. A missing row
		/// leaves that count's flag false, so its property later computes the count from the
		/// collection.
		/// </summary>
		private void GetCommandUpdateLogic()
		{
			using (IDbConnection connection = CreateConnection())
			{
				connection.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, "SelectSupplierUpdateData", ID)))
					{
						try
						{
							if (reader.Read())
							{
								mNumberOfIncidentSummariesCount = reader.GetInt32(0);
								mSupplierIncidentSummaryIsValid = true;
							}

							// Moves to the second result set. The two reads below take consecutive
							// rows from it.
							reader.NextResult();
							if (reader.Read())
							{
								mNumberOfContacts = reader.GetInt32(0);
								mContactsCountIsValid = true;
							}

							if (reader.Read())
							{
								mNumberOfStandards = reader.GetInt32(0);
								mStandardsCountIsValid = true;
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
					connection.Close();
				}
			}
		}

		/// <summary>
		/// Loads instance permissions and the view right for the current identity, which must be a
		/// BacchusIdentity or the cast throws. If viewing is denied, the notes are fetched, each
		/// note's permissions are merged into ExtendedSecurityInfo, and CanView is asked again.
		/// </summary>
		protected override void ApplySecurity()
		{
			SecurityClient securityClient = SecurityClient.GetInstance();
			BacchusIdentity idBacchus = (BacchusIdentity)System.Threading.Thread.CurrentPrincipal.Identity;
			ExtendedSecurityInfo = securityClient.GetInstanceSpecificPermissions(idBacchus.SessionID, this, SecurableObjectType.Supplier, idBacchus.UserID, ID);
			mCanView = securityClient.CanView(idBacchus.SessionID, this, SecurableCommandID.SuppliersView);
			if (!mCanView)
			{
				mSupplierNotesCollection = SupplierNotesCollection.GetSupplierNotesCollection(this);
				if (mSupplierNotesCollection != null)
				{
					foreach (SupplierNote noteItem in mSupplierNotesCollection)
					{
						ExtendedSecurityInfo = securityClient.AddChildPermissions(ExtendedSecurityInfo, noteItem.ExtendedSecurityInfo);
					}
					mCanView = securityClient.CanView(idBacchus.SessionID, this, SecurableCommandID.SuppliersView);
				}
			}
		}

		/// <summary>
		/// Updates each child collection with this supplier and the same args. Notes, attachments,
		/// contacts and incident summaries are skipped while their fields are null. Standards and
		/// other subjects are tested through their properties, which load them first if needed.
		/// </summary>
		protected override void DoUpdateChildCollections(UpdateEventArgs args)
		{
			if (mSupplierNotesCollection != null)
			{
				mSupplierNotesCollection.Update(this, args);
			}

			if (mSupplierAttachmentsCollection != null)
			{
				mSupplierAttachmentsCollection.Update(this, args);
			}

			if (SupplierStandardsCollection != null)
			{
				mSupplierStandardsCollection.Update(this, args);
			}

			if (SupplierOtherSubjectsCollection != null)
			{
				SupplierOtherSubjectsCollection.Update(this, args);
			}

			if (mSupplierContactsCollection != null)
			{
				mSupplierContactsCollection.Update(this, args);
			}

			if (mSupplierIncidentSummaryCollection != null)
			{
				mSupplierIncidentSummaryCollection.Update(this, args);
			}
		}

		/// <summary>
		/// Copies values from dbObj into this instance, including the cached counts and their
		/// validity flags, so the calculated state travels with the data. Nothing beyond the base
		/// copy happens if dbObj is not a Supplier.
		/// </summary>
		protected override void CopyValuesTo(BacchusBusinessBase dbObj)
		{
			base.CopyValuesTo(dbObj);
			Supplier qualityObject = dbObj as Supplier;
			if (qualityObject != null)
			{
				mReferenceNumber = qualityObject.ReferenceNumber;
				mAddress = qualityObject.Address;
				mPostCode = qualityObject.PostCode;
				mTelephone = qualityObject.Telephone;
				mFax = qualityObject.Fax;
				mWebsiteURL = qualityObject.WebsiteURL;
				mCompanyRegistrationNumber = qualityObject.CompanyRegistrationNumber;
				mTaxNumber = qualityObject.TaxNumber;
				mTurnover = qualityObject.Turnover;
				mIsInternal = qualityObject.IsInternal;
				mReviewPeriodDurationUnit = qualityObject.ReviewPeriodDurationUnit;
				mReviewPeriodDuration = qualityObject.ReviewPeriodDuration;
				mSupplierApprovalBasisID = qualityObject.SupplierApprovalBasisID;
				mSupplierApprovalStatusID = qualityObject.SupplierApprovalStatusID;
				mBusinessScope = qualityObject.BusinessScope;
				mRating = qualityObject.Rating;
				mSupplierCategoryID = qualityObject.SupplierCategoryID;
				mSupplierUserDefinedField1ID = qualityObject.SupplierUserDefinedField1ID;
				mUserDefinedField1Path = qualityObject.UserDefinedField1Path;
				mSupplierUserDefinedField2ID = qualityObject.SupplierUserDefinedField2ID;
				mUserDefinedField2Path = qualityObject.UserDefinedField2Path;
				mSupplierUserDefinedField8ID = qualityObject.SupplierUserDefinedField8ID;
				mUserDefinedField8Path = qualityObject.UserDefinedField8Path;
				mSupplierUserDefinedField9ID = qualityObject.SupplierUserDefinedField9ID;
				mUserDefinedField9Path = qualityObject.UserDefinedField9Path;
				mIncidentWarning = qualityObject.IncidentWarning;
				// Reading CalculatedAddress on the other object builds its cache there if needed.
				// This object's mCalculatedAddressIsValid is left unchanged.
				mCalculatedAddress = qualityObject.CalculatedAddress;
				mAccountManagerID = qualityObject.AccountManagerID;
				mAccountManager = qualityObject.AccountManager;
				mCity = qualityObject.City;
				mCountryID = qualityObject.CountryID;
				mCountry = qualityObject.Country;
				mApprovalDate.Text = qualityObject.ApprovalDate;
				mApprovalStatusName = qualityObject.ApprovalStatusName;
				mApprovalBasisName = qualityObject.ApprovalBasisName;
				mEmail1 = qualityObject.Email1;
				mEmail2 = qualityObject.Email2;
				mEmail3 = qualityObject.Email3;
				mDefaultEmailIndex = qualityObject.DefaultEmailIndex;
				mSupplierUserDefinedField3 = qualityObject.SupplierUserDefinedField3;
				mSupplierUserDefinedField4 = qualityObject.SupplierUserDefinedField4;
				mSupplierUserDefinedField5 = qualityObject.SupplierUserDefinedField5;
				mSupplierUserDefinedField6 = qualityObject.SupplierUserDefinedField6;
				mSupplierUserDefinedField7 = qualityObject.SupplierUserDefinedField7;
				mParentCompanyDetails = qualityObject.ParentCompanyDetails;
				mReviewDate.Text = qualityObject.ReviewDate;
				mCounty = qualityObject.County;
				mCategoryPath = qualityObject.mCategoryPath;
				mCountOfOpenIncidents = qualityObject.mCountOfOpenIncidents;
				mCountOfOverdueIncidents = qualityObject.mCountOfOverdueIncidents;
				mNumberOfIncidentSummariesCount = qualityObject.mNumberOfIncidentSummariesCount;
				mNumberOfContacts = qualityObject.mNumberOfContacts;
				mNumberOfStandards = qualityObject.mNumberOfStandards;
				mLastNoteDate = qualityObject.mLastNoteDate;
				mSupplierIncidentSummaryIsValid = qualityObject.mSupplierIncidentSummaryIsValid;
				mContactsCountIsValid = qualityObject.mContactsCountIsValid;
				mSupplierNoteIsValid = qualityObject.mSupplierNoteIsValid;
				mSupplierIncidentSummaryOpenCountIsValid = qualityObject.mSupplierIncidentSummaryOpenCountIsValid;
				mSupplierIncidentSummaryOverdueCountIsValid = qualityObject.mSupplierIncidentSummaryOverdueCountIsValid;
				mStandardsCountIsValid = qualityObject.mStandardsCountIsValid;
			}
		}

		/// <summary>
		/// Returns true when any of the six validity flags differs between the two objects, so a
		/// copy happens even if every data field matches.
		/// </summary>
		protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
		{
			Supplier qualityObject = (Supplier)dbObj;
			return (qualityObject != null)
				&& ((mSupplierIncidentSummaryIsValid != qualityObject.mSupplierIncidentSummaryIsValid)
					|| (mContactsCountIsValid != qualityObject.mContactsCountIsValid)
					|| (mSupplierNoteIsValid != qualityObject.mSupplierNoteIsValid)
					|| (mSupplierIncidentSummaryOpenCountIsValid != qualityObject.mSupplierIncidentSummaryOpenCountIsValid)
					|| (mSupplierIncidentSummaryOverdueCountIsValid != qualityObject.mSupplierIncidentSummaryOverdueCountIsValid)
					|| (mStandardsCountIsValid != qualityObject.mStandardsCountIsValid));
		}

		/// <summary>
		/// Handles the associated contacts first. The base delete/update step runs only when the
		/// supplier is valid.
		/// </summary>
		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			UpdateAssociatedContacts(args, helper);

			if (IsValid)
				base.DoDeleteUpdate(helper, args);
		}

		/// <summary>
		/// Walks every contact, loading the collection if needed. If the supplier is marked
		/// deleted, each contact's person row is removed with DeletePersonByPK inside the caller's
		/// transaction. If the supplier is valid, each contact is also recorded as an updated
		/// Person.
		/// </summary>
		private void UpdateAssociatedContacts(UpdateEventArgs args, AdoHelper helper)
		{
			foreach (SupplierContact contact in SupplierContactsCollection)
			{
				if (IsDeleted)
				{
					helper.ExecuteNonQuery(args.Transaction, "DeletePersonByPK", contact.ID);
				}

				if (IsValid)
				{
					AddPersonUpdatedObject(contact.ID);
				}
			}
		}

		/// <summary>
		/// Each Assert breaks its rule when its condition is true, here when the trimmed value is
		/// longer than its limit. The base rules run last.
		/// </summary>
		protected override void CheckSimpleRules()
		{
			BrokenRules.Assert("PostCodeLengthExceeded", String.Format("The length of the post code field has exceeded the maximum langth of {0}", PostCodeLength.ToString()), "PostCode", mPostCode.Trim().Length > PostCodeLength);
			BrokenRules.Assert("TelephoneNumberLengthExceeded", String.Format("The length of the telephone number field has exceeded the maximum langth of {0}", TelephoneLength.ToString()), "Telephone", mTelephone.Trim().Length > TelephoneLength);
			BrokenRules.Assert("FaxLengthExceeded", String.Format("The length of the fax field has exceeded the maximum langth of {0}", FaxLength.ToString()), "Fax", mFax.Trim().Length > FaxLength);
			BrokenRules.Assert("WebsiteURLLengthExceeded", String.Format("The length of the website field has exceeded the maximum length of {0}", WebsiteURLLength.ToString()), "WebsiteURL", mWebsiteURL.Trim().Length > WebsiteURLLength);
			BrokenRules.Assert("ReferenceNumberLengthExceeded", String.Format("The length of the reference number field has exceeded the maximum length of {0}", ReferenceNumberLength.ToString()), "ReferenceNumber", mReferenceNumber.Trim().Length > ReferenceNumberLength);
			BrokenRules.Assert("CompanyRegistrationNumberLengthExceeded", String.Format("The length of the Company Registration Number field has exceeded the maximum langth of {0}", CompanyRegistrationNumberLength.ToString()), "CompanyRegistrationNumber", mCompanyRegistrationNumber.Trim().Length > CompanyRegistrationNumberLength);
			BrokenRules.Assert("TaxNumberLengthExceeded", String.Format("The length of the Tax Number Length field has exceeded the maximum length of {0}", TaxNumberLength.ToString()), "TaxNumber", mTaxNumber.Trim().Length > TaxNumberLength);
			BrokenRules.Assert("RatingLengthExceeded", String.Format("The length of the Rating field has exceeded the maximum length of {0}", RatingLength.ToString()), "Rating", mRating.Trim().Length > RatingLength);
			BrokenRules.Assert("CityLengthExceeded", String.Format("The length of the City field has exceeded the maximum length of {0}", CityLength.ToString()), "City", mCity.Trim().Length > CityLength);
			BrokenRules.Assert("TurnoverLengthExceeded", String.Format("The length of the Turnover field has exceeded the maximum length of {0}", TurnoverLength.ToString()), "Turnover", mTurnover.Trim().Length > TurnoverLength);
			BrokenRules.Assert("Email1LengthExceeded", String.Format("The length of the first Email field has exceeded the maximum length of {0}", Email1Length.ToString()), "Email1", mEmail1.Trim().Length > Email1Length);
			BrokenRules.Assert("Email2LengthExceeded", String.Format("The length of the second Email field has exceeded the maximum length of {0}", Email2Length.ToString()), "Email2", mEmail2.Trim().Length > Email2Length);
			BrokenRules.Assert("Email3LengthExceeded", String.Format("The length of the third Email field has exceeded the maximum length of {0}", Email3Length.ToString()), "Email3", mEmail3.Trim().Length > Email3Length);
			BrokenRules.Assert("SupplierUserDefinedField3LengthExceeded", String.Format("The length of the User Defined Field 3 has exceeded the maximum length of {0}", SupplierUserDefinedField3Length.ToString()), "SupplierUserDefinedField3", mSupplierUserDefinedField3.Trim().Length > SupplierUserDefinedField3Length);
			BrokenRules.Assert("SupplierUserDefinedField4LengthExceeded", String.Format("The length of the User Defined Field 4 has exceeded the maximum length of {0}", SupplierUserDefinedField4Length.ToString()), "SupplierUserDefinedField4", mSupplierUserDefinedField4.Trim().Length > SupplierUserDefinedField4Length);
			BrokenRules.Assert("SupplierUserDefinedField5LengthExceeded", String.Format("The length of the User Defined Field 5 has exceeded the maximum length of {0}", SupplierUserDefinedField5Length.ToString()), "SupplierUserDefinedField5", mSupplierUserDefinedField5.Trim().Length > SupplierUserDefinedField5Length);
			BrokenRules.Assert("SupplierUserDefinedField6LengthExceeded", String.Format("The length of the User Defined Field 6 has exceeded the maximum length of {0}", SupplierUserDefinedField6Length.ToString()), "SupplierUserDefinedField6", mSupplierUserDefinedField6.Trim().Length > SupplierUserDefinedField6Length);
			BrokenRules.Assert("SupplierUserDefinedField7LengthExceeded", String.Format("The length of the User Defined Field 7 has exceeded the maximum length of {0}", SupplierUserDefinedField7Length.ToString()), "SupplierUserDefinedField7", mSupplierUserDefinedField7.Trim().Length > SupplierUserDefinedField7Length);
			BrokenRules.Assert("CountyLengthExceeded", String.Format("The length of the county field has exceeded the maximum length of {0}", CountyLength.ToString()), "County", mCounty.Trim().Length > CountyLength);
			base.CheckSimpleRules();
		}

		/// <summary>
		/// The overdue-incident warning embeds the count, for example "3 Non Conformance(s)
		/// Overdue", and is raised only when the count is above zero. Reading the count can load
		/// the incident summaries. The review warning uses DateIsOverdue, so an empty review date
		/// never raises it.
		/// </summary>
		protected override void CheckMyWarnings()
		{
			string warningMsg = String.Format("{0} Non Conformance(s) Overdue", CountOfOverdueIncidents);
			Warnings.Assert("SupplierOverdueIncidents",
				warningMsg,
				"CountOfOverdueIncidents",
				(CountOfOverdueIncidents > 0));

			Warnings.Assert("SupplierReviewDateOverdue",
				"Review overdue",
				"TargetDate",
				DateIsOverdue(mReviewDate));
		}

		/// <summary>
		/// Counts records of this type that already have the trimmed name at the same level, given
		/// this ID and ParentID. Any match breaks NameNotUnique. The simple length rules are then
		/// checked again.
		/// </summary>
		protected override void CheckDelayedRules()
		{
			Condition matchingNameCondition;
			string matchingNameParentType = this.GetType().Name;
			matchingNameCondition = ConditionUtils.GetUniqueNameAtLevelCondition(matchingNameParentType, mName.Trim(), ID, ParentID);
			string nameAlreadyExistsErrorString = "Supplier name already exists";
			RecordsCount matchingNamesInDB = RecordsCount.GetRecordsCount(matchingNameCondition, matchingNameParentType);
			base.BrokenRules.Assert("NameNotUnique", nameAlreadyExistsErrorString, "Name", matchingNamesInDB.Count > 0);
			CheckSimpleRules();
		}

		/// <summary>
		/// A supplier saved without a category gets category ID 1 before the base defaults are
		/// applied.
		/// </summary>
		protected override void AssignServerDefaults()
		{
			if (mSupplierCategoryID == -1)
			{
				mSupplierCategoryID = 1;
			}
			base.AssignServerDefaults();
		}

		/// <summary>
		/// Deletes send only the base parameters. Other updates append the Supplier values to the
		/// base set. Most strings are trimmed first, while Rating and user-defined fields 3 to 7
		/// are sent as stored. PrimaryEmailAddress is sent as a value derived from
		/// DefaultEmailIndex at save time.
		/// </summary>
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
			{
				return base.GetParametersCollection(updateType);
			}
			ArrayList parameters = new ArrayList(base.GetParametersCollection(updateType));
			parameters.Add(ConnectionFactory.GetParameter("@SortOrder", mSortOrder, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ReferenceNumber", mReferenceNumber.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Address", mAddress.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@PostCode", mPostCode.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Telephone", mTelephone.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Fax", mFax.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@WebsiteURL", mWebsiteURL.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@CompanyRegistrationNumber", mCompanyRegistrationNumber.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@TaxNumber", mTaxNumber.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Turnover", mTurnover.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@IsInternal", mIsInternal, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ReviewPeriodDurationUnit", mReviewPeriodDurationUnit, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ReviewPeriodDuration", mReviewPeriodDuration, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierApprovalBasisID", mSupplierApprovalBasisID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierApprovalStatusID", mSupplierApprovalStatusID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@BusinessScope", mBusinessScope.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Rating", mRating, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierCategoryID", mSupplierCategoryID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField1ID", mSupplierUserDefinedField1ID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField2ID", mSupplierUserDefinedField2ID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField8ID", mSupplierUserDefinedField8ID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField9ID", mSupplierUserDefinedField9ID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@AccountManagerID", mAccountManagerID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@City", mCity.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@CountryID", mCountryID, -1, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ApprovalDate", mApprovalDate.DBValue, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Email1", mEmail1.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Email2", mEmail2.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@Email3", mEmail3.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@DefaultEmailIndex", mDefaultEmailIndex, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField3", mSupplierUserDefinedField3, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField4", mSupplierUserDefinedField4, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField5", mSupplierUserDefinedField5, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField6", mSupplierUserDefinedField6, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@SupplierUserDefinedField7", mSupplierUserDefinedField7, string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ParentCompanyDetails", mParentCompanyDetails.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@ReviewDate", mReviewDate.DBValue, null, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@PrimaryEmailAddress", PrimaryEmailAddress.Trim(), string.Empty, "Sql"));
			parameters.Add(ConnectionFactory.GetParameter("@County", County.Trim(), string.Empty, "Sql"));

			return (IDataParameter[])parameters.ToArray(typeof(IDataParameter));
		}

		/// <summary>
		/// Reacts only to the event named SuppliersIncidentSummaryCountInvalid and ignores every
		/// other name. For that event, it clears the three incident caches so they are recomputed
		/// on the next read.
		/// </summary>
		protected override void OnNotification(EventBase evt)
		{
			SimpleEvent e = evt as global::Observer.SimpleEvent;
			string evtName = e.Name;
			// Convert to 'switch' when more than one condition needs to be evaluated. 
			if (evtName == "SuppliersIncidentSummaryCountInvalid")
			{
				mSupplierIncidentSummaryIsValid = false;
				mSupplierIncidentSummaryOpenCountIsValid = false;
				mSupplierIncidentSummaryOverdueCountIsValid = false;
				int value = (int)e.Value;

				// A positive value also raises EndUpdate for this supplier. Zero or a negative
				// value only clears the caches.
				if (value > 0)
				{
					NotifyEvent("EndUpdate", this);
				}
			}
		}

		/// <summary>
		/// Marks every cached count and the last note date as stale, so the next read of each
		/// property recomputes it from its collection.
		/// </summary>
		protected override void ResetCalculatedValues()
		{
			mSupplierIncidentSummaryIsValid = false;
			mContactsCountIsValid = false;
			mSupplierNoteIsValid = false;
			mSupplierIncidentSummaryOpenCountIsValid = false;
			mSupplierIncidentSummaryOverdueCountIsValid = false;
			mStandardsCountIsValid = false;
		}


		protected override SecurableObjectType ObjectType
		{
			get { return SecurableObjectType.Supplier; }
		}


		protected override ModuleKey Module
		{
			get { return ModuleKey.Suppliers; }
		}

		/// <summary>
		/// After the base fills the entry, a server object with ID -1 marks the action as Delete.
		/// Otherwise, this object having ID -1 marks it as Create, and any other case keeps the
		/// base action type. Subtypes are always reset to 0.
		/// </summary>
		protected override void PopulateAuditLogEntry(UpdateEventArgs args, AuditLogEntry logEntry)
		{
			base.PopulateAuditLogEntry(args, logEntry);
			BacchusBusinessBase serverObject = args.ServerObject;
			if (serverObject != null && serverObject.ID == -1)
			{
				logEntry.ActionType = ActionType.Delete;
			}
			else if (ID == -1)
			{
				logEntry.ActionType = ActionType.Create;
			}
			logEntry.ActionSubTypes = 0;
		}

		#region ISupplierSummary Members

		/// <summary>
		/// Explicit interface member that returns the inherited CalculatedPath.
		/// </summary>
		string ISupplierSummary.CalculatedPath
		{
			get { return CalculatedPath; }
		}

		#endregion
	}
}
