/*
 * Maps a supplier to the ySupplier table as an XPO persistent object. Suppliers form a tree
 * through Parent and Children and carry contact, registration, review and approval data. Category,
 * approval status, approval basis, country, the creating person and the account manager are
 * references stored as ID columns, so assigning one writes the referenced object's key. Every
 * setter passes through SetPropertyValue, which stores the value and raises the change notice XPO
 * uses to mark the object modified. No setter checks or derives anything; CalculatedPath,
 * SortOrder and ReviewDate are all stored exactly as given.
 */
using DevExpress.Xpo;
using System;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.XPO.Common.Entities
{
    [Persistent("ySupplier")]
    public class Supplier : Xpo.Common.BaseObject, ISupplier 
    {
        /// <summary>
        /// Each backing field pairs with the property of the same name and changes only through
        /// SetPropertyValue in that property's setter.
        /// </summary>
        private Supplier mParent;
        private string mName;
        private Person mCreatedByPerson;
        private DateTime mDateCreated;
        private string mCalculatedPath;
        private int mSortOrder;
        private bool mIsVisible;
        private string mReferenceNumber;
        private string mAddress;
        private string mPostCode;
        private string mTelephone;
        private string mFax;
        private string mWebsiteURL;
        private string mCompanyRegistrationNumber;
        private string mTaxNumber;
        private string mTurnover;
        private bool mIsInternal;
        private int mReviewPeriodDurationUnit;
        private int mReviewPeriodDuration;
        private string mBusinessScope;
        private string mRating;
        private SupplierCategory mSupplierCategory;
        private SupplierApprovalStatus mSupplierApprovalStatus;
        private SupplierApprovalBasis mSupplierApprovalBasis;
        private string mCity;
        private DateTime mApprovalDate;
        private Country mCountry;
        private Person mAccountManager;
        private string mParentCompanyDetails;
        private string mEmail1;
        private string mEmail2;
        private string mEmail3;
        private int mDefaultEmailIndex;
        private DateTime mReviewDate;
        private string mPrimaryEmailAddress;
        private string mCounty;

        /// <summary>
        /// XPO creates and loads suppliers through this session constructor. The session owns the
        /// object and decides when its changes are saved.
        /// </summary>
        public Supplier(Session session) : base(session) { }


        /// <summary>
        /// Size(200) sets the column length XPO creates; the setter itself does not check length.
        /// </summary>
        [Size(200)]
        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                SetPropertyValue<string>("Name", ref mName, value);
            }
        }

        /// <summary>
        /// Saved as CreatedByPersonID with a non-unique index named Person. Many suppliers can
        /// share one creator, and lookups by creator can use the index.
        /// </summary>
        [Persistent("CreatedByPersonID")]
        [Indexed(Name = "Person", Unique = false)]
        public Person CreatedByPerson
        {
            get
            {
                return mCreatedByPerson;
            }
            set
            {
                SetPropertyValue<Person>("CreatedByPerson", ref mCreatedByPerson, value);
            }
        }

        /// <summary>
        /// The class never fills this in, so a new supplier keeps DateTime.MinValue until something
        /// sets it.
        /// </summary>
        public DateTime DateCreated
        {
            get
            {
                return mDateCreated;
            }
            set
            {
                SetPropertyValue<DateTime>("DateCreated", ref mDateCreated, value);
            }
        }

        /// <summary>
        /// Path text of up to 2000 characters; nothing in this class recomputes it when Name or
        /// Parent changes.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get
            {
                return mCalculatedPath;
            }
            set
            {
                SetPropertyValue<string>("CalculatedPath", ref mCalculatedPath, value);
            }
        }

        /// <summary>
        /// Stored as given; this class enforces no uniqueness or range.
        /// </summary>
        public int SortOrder
        {
            get
            {
                return mSortOrder;
            }
            set
            {
                SetPropertyValue<int>("SortOrder", ref mSortOrder, value);
            }
        }

        /// <summary>
        /// False on a new supplier, since the field has no initial value.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return mIsVisible;
            }
            set
            {
                SetPropertyValue<bool>("IsVisible", ref mIsVisible, value);
            }
        }

        /// <summary>
        /// The shortest text column here, capped at 20 characters.
        /// </summary>
        [Size(20)]
        public string ReferenceNumber
        {
            get
            {
                return mReferenceNumber;
            }
            set
            {
                SetPropertyValue<string>("ReferenceNumber", ref mReferenceNumber, value);
            }
        }

        /// <summary>
        /// Size(-1) asks XPO for an unlimited-length text column. The same setting is used for
        /// BusinessScope and ParentCompanyDetails.
        /// </summary>
        [Size(-1)]
        public string Address
        {
            get
            {
                return mAddress;
            }
            set
            {
                SetPropertyValue<string>("Address", ref mAddress, value);
            }
        }

        [Size(200)]
        public string PostCode
        {
            get
            {
                return mPostCode;
            }
            set
            {
                SetPropertyValue<string>("PostCode", ref mPostCode, value);
            }
        }

        [Size(200)]
        public string Telephone
        {
            get
            {
                return mTelephone;
            }
            set
            {
                SetPropertyValue<string>("Telephone", ref mTelephone, value);
            }
        }

        [Size(200)]
        public string Fax
        {
            get
            {
                return mFax;
            }
            set
            {
                SetPropertyValue<string>("Fax", ref mFax, value);
            }
        }

        /// <summary>
        /// Plain text of up to 2000 characters; no format check is made.
        /// </summary>
        [Size(2000)]
        public string WebsiteURL
        {
            get
            {
                return mWebsiteURL;
            }
            set
            {
                SetPropertyValue<string>("WebsiteURL", ref mWebsiteURL, value);
            }
        }

        /// <summary>
        /// CompanyRegistrationNumber and TaxNumber are free text of up to 200 characters, with no
        /// unique index.
        /// </summary>
        [Size(200)]
        public string CompanyRegistrationNumber
        {
            get
            {
                return mCompanyRegistrationNumber;
            }
            set
            {
                SetPropertyValue<string>("CompanyRegistrationNumber", ref mCompanyRegistrationNumber, value);
            }
        }

        [Size(200)]
        public string TaxNumber
        {
            get
            {
                return mTaxNumber;
            }
            set
            {
                SetPropertyValue<string>("TaxNumber", ref mTaxNumber, value);
            }
        }

        /// <summary>
        /// Stored as text, not as a number, so sorting it compares strings.
        /// </summary>
        [Size(200)]
        public string Turnover
        {
            get
            {
                return mTurnover;
            }
            set
            {
                SetPropertyValue<string>("Turnover", ref mTurnover, value);
            }
        }

        public bool IsInternal
        {
            get
            {
                return mIsInternal;
            }
            set
            {
                SetPropertyValue<bool>("IsInternal", ref mIsInternal, value);
            }
        }

        /// <summary>
        /// ReviewPeriodDurationUnit and ReviewPeriodDuration are separate ints. This class does not
        /// combine them or use them to set ReviewDate.
        /// </summary>
        public int ReviewPeriodDurationUnit
        {
            get
            {
                return mReviewPeriodDurationUnit;
            }
            set
            {
                SetPropertyValue<int>("ReviewPeriodDurationUnit", ref mReviewPeriodDurationUnit, value);
            }
        }

        public int ReviewPeriodDuration
        {
            get
            {
                return mReviewPeriodDuration;
            }
            set
            {
                SetPropertyValue<int>("ReviewPeriodDuration", ref mReviewPeriodDuration, value);
            }
        }


        /// <summary>
        /// SupplierApprovalBasis, SupplierApprovalStatus and SupplierCategory are lookup references
        /// saved in their ID columns, and each may be null.
        /// </summary>
        [Persistent("SupplierApprovalBasisID")]
        public SupplierApprovalBasis SupplierApprovalBasis
        {
            get
            {
                return mSupplierApprovalBasis;
            }
            set
            {
                SetPropertyValue<SupplierApprovalBasis>("SupplierApprovalBasis", ref mSupplierApprovalBasis, value);
            }
        }

        [Persistent("SupplierApprovalStatusID")]
        public SupplierApprovalStatus SupplierApprovalStatus
        {
            get
            {
                return mSupplierApprovalStatus;
            }
            set
            {
                SetPropertyValue<SupplierApprovalStatus>("SupplierApprovalStatus", ref mSupplierApprovalStatus, value);
            }
        }



        [Size(-1)]
        public string BusinessScope
        {
            get
            {
                return mBusinessScope;
            }
            set
            {
                SetPropertyValue<string>("BusinessScope", ref mBusinessScope, value);
            }
        }

        /// <summary>
        /// Free text of up to 200 characters rather than a numeric score.
        /// </summary>
        [Size(200)]
        public string Rating
        {
            get
            {
                return mRating;
            }
            set
            {
                SetPropertyValue<string>("Rating", ref mRating, value);
            }
        }


        /// <summary>
        /// May point at a category at any depth, since categories have their own parents.
        /// </summary>
        [Persistent("SupplierCategoryID")]
        public SupplierCategory SupplierCategory
        {
            get
            {
                return mSupplierCategory;
            }
            set
            {
                SetPropertyValue<SupplierCategory>("SupplierCategory", ref mSupplierCategory, value);
            }
        }


        [Size(200)]
        public string City
        {
            get
            {
                return mCity;
            }
            set
            {
                SetPropertyValue<string>("City", ref mCity, value);
            }
        }

        /// <summary>
        /// Independent of SupplierApprovalStatus; changing one does not change the other here.
        /// </summary>
        public DateTime ApprovalDate
        {
            get
            {
                return mApprovalDate;
            }
            set
            {
                SetPropertyValue<DateTime>("ApprovalDate", ref mApprovalDate, value);
            }
        }

        [Persistent("CountryID")]
        public Country Country
        {
            get
            {
                return mCountry;
            }
            set
            {
                SetPropertyValue<Country>("Country", ref mCountry, value);
            }
        }

        /// <summary>
        /// AccountManager and CreatedByPerson both reference Person through separate columns, so
        /// one person may fill both roles.
        /// </summary>
        [Persistent("AccountManagerID")]
        public Person AccountManager
        {
            get
            {
                return mAccountManager;
            }
            set
            {
                SetPropertyValue<Person>("AccountManager", ref mAccountManager, value);
            }
        }

        [Size(-1)]
        public string ParentCompanyDetails
        {
            get
            {
                return mParentCompanyDetails;
            }
            set
            {
                SetPropertyValue<string>("ParentCompanyDetails", ref mParentCompanyDetails, value);
            }
        }

        /// <summary>
        /// Email1 to Email3, DefaultEmailIndex and PrimaryEmailAddress are stored separately, and
        /// nothing in this class keeps them consistent.
        /// </summary>
        [Size(200)]
        public string Email1
        {
            get
            {
                return mEmail1;
            }
            set
            {
                SetPropertyValue<string>("Email1", ref mEmail1, value);
            }
        }

        [Size(200)]
        public string Email2
        {
            get
            {
                return mEmail2;
            }
            set
            {
                SetPropertyValue<string>("Email2", ref mEmail2, value);
            }
        }

        [Size(200)]
        public string Email3
        {
            get
            {
                return mEmail3;
            }
            set
            {
                SetPropertyValue<string>("Email3", ref mEmail3, value);
            }
        }

        public int DefaultEmailIndex
        {
            get
            {
                return mDefaultEmailIndex;
            }
            set
            {
                SetPropertyValue<int>("DefaultEmailIndex", ref mDefaultEmailIndex, value);
            }
        }

        public DateTime ReviewDate
        {
            get
            {
                return mReviewDate;
            }
            set
            {
                SetPropertyValue<DateTime>("ReviewDate", ref mReviewDate, value);
            }
        }

        [Size(200)]
        public string PrimaryEmailAddress
        {
            get
            {
                return mPrimaryEmailAddress;
            }
            set
            {
                SetPropertyValue<string>("PrimaryEmailAddress", ref mPrimaryEmailAddress, value);
            }
        }

        [Size(200)]
        public string County
        {
            get
            {
                return mCounty;
            }
            set
            {
                SetPropertyValue<string>("County", ref mCounty, value);
            }
        }


        /// <summary>
        /// Null marks a top-level supplier. Parent and Children share the SupplierParentChild
        /// association, so XPO keeps the parent's Children in step with this reference.
        /// </summary>
        [Persistent("ParentID"), Association("SupplierParentChild")]
        public Supplier Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                SetPropertyValue<Supplier>("Parent", ref mParent, value);
            }
        }

        /// <summary>
        /// Built on first access from the suppliers whose ParentID holds this supplier's key.
        /// </summary>
        [Association("SupplierParentChild", typeof(Supplier))]
        public XPCollection<Supplier> Children
        {
            get
            {
                return GetCollection<Supplier>("Children");
            }
        }

    }
}
