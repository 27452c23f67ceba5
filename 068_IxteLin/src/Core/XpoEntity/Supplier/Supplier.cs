/*
 * Persistent supplier record in table ySupplier: contact details, registration and tax data,
 * review and approval settings, links to lookup rows for category, approval status and approval
 * basis, a country, two people, and a place in a supplier tree. Every persistent property goes
 * through SetPropertyValue, so XPO marks the object changed on each set. Parent and Children form
 * the SupplierParentChild association through column ParentID, separate from the SupplierCategory
 * tree.
 */
using System;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Supplier
{
    [PersistentAttribute("ySupplier")]
    public class Supplier : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        #region member variables

        Supplier mParent;
        string mName;
        Common.Person mCreatedByPerson;
        DateTime mDateCreated;
        string mCalculatedPath;
        int mSortOrder;
        bool mIsVisible;
        string mReferenceNumber;
        string mAddress;
        string mPostCode;
        string mTelephone;
        string mFax;
        string mWebsiteURL;
        string mCompanyRegistrationNumber;
        string mTaxNumber;
        string mTurnover;
        bool mIsInternal;
        int mReviewPeriodDurationUnit;
        int mReviewPeriodDuration;
        string mBusinessScope;
        string mRating;
        SupplierCategory mSupplierCategory;
        SupplierApprovalStatus mSupplierApprovalStatus;
        SupplierApprovalBasis mSupplierApprovalBasis;
        string mCity;
        DateTime mApprovalDate;
        Common.Country mCountry;
        Common.Person mAccountManager;
        string mParentCompanyDetails;
        string mEmail1;
        string mEmail2;
        string mEmail3;
        int mDefaultEmailIndex;
        DateTime mReviewDate;
        string mPrimaryEmailAddress;
        string mCounty;
       
        #endregion

        public Supplier(Session session)
            : base(session)
        {
        }

        #region properties

        [Size(200)]
        public string Name
        {
            get{return mName;}
            set { SetPropertyValue("Name", ref mName, value); }
        }

        /// <summary>
        /// Stored as foreign key CreatedByPersonID and indexed under the name Person, as in
        /// Customer and Country.
        /// </summary>
        [PersistentAttribute("CreatedByPersonID"), Indexed(Name = "Person")]
        public Common.Person CreatedByPerson
        {
            get { return mCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref mCreatedByPerson, value); }
        }

        /// <summary>
        /// Non-nullable DateTime: an unset value stays DateTime.MinValue; ApprovalDate and
        /// ReviewDate behave the same.
        /// </summary>
        public DateTime DateCreated
        {
            get { return mDateCreated; }
            set { SetPropertyValue("DateCreated", ref mDateCreated, value); }
        }

        /// <summary>
        /// Kept as given, up to 2000 characters; nothing here builds it from Parent or refreshes it
        /// when the tree changes.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get { return mCalculatedPath; }
            set { SetPropertyValue("CalculatedPath", ref mCalculatedPath, value); }
        }

        public int SortOrder
        {
            get { return mSortOrder; }
            set { SetPropertyValue("SortOrder", ref mSortOrder, value); }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set { SetPropertyValue("IsVisible", ref mIsVisible, value); }
        }

        /// <summary>
        /// Limited to 20 characters, unlike the 200-character fields.
        /// </summary>
        [Size(20)]
        public string ReferenceNumber
        {
            get { return mReferenceNumber; }
            set { SetPropertyValue("ReferenceNumber", ref mReferenceNumber, value); }
        }

        /// <summary>
        /// Size -1 makes an unlimited-length text column, as for BusinessScope and
        /// ParentCompanyDetails.
        /// </summary>
        [Size(-1)]
        public string Address
        {
            get { return mAddress; }
            set { SetPropertyValue("Address", ref mAddress, value); }
        }

        [Size(200)]
        public string PostCode
        {
            get { return mPostCode; }
            set { SetPropertyValue("PostCode", ref mPostCode, value); }
        }

        /// <summary>
        /// Named Telephone here, so its column differs from Customer's TelephoneNumber; queries
        /// over both must use each name.
        /// </summary>
        [Size(200)]
        public string Telephone
        {
            get { return mTelephone; }
            set { SetPropertyValue("Telephone", ref mTelephone, value); }
        }

        [Size(200)]
        public string Fax
        {
            get { return mFax; }
            set { SetPropertyValue("Fax", ref mFax, value); }
        }

        [Size(2000)]
        public string WebsiteURL
        {
            get { return mWebsiteURL; }
            set { SetPropertyValue("WebsiteURL", ref mWebsiteURL, value); }
        }

        [Size(200)]
        public string CompanyRegistrationNumber
        {
            get { return mCompanyRegistrationNumber; }
            set { SetPropertyValue("CompanyRegistrationNumber", ref mCompanyRegistrationNumber, value); }
        }

        [Size(200)]
        public string TaxNumber
        {
            get { return mTaxNumber; }
            set { SetPropertyValue("TaxNumber", ref mTaxNumber, value); }
        }

        /// <summary>
        /// Turnover is stored as text up to 200 characters, so a figure is kept as written and the
        /// database compares it as a string, not as a number.
        /// </summary>
        [Size(200)]
        public string Turnover
        {
            get { return mTurnover; }
            set { SetPropertyValue("Turnover", ref mTurnover, value); }
        }

        /// <summary>
        /// A plain bool, so a new supplier starts as false.
        /// </summary>
        public bool IsInternal
        {
            get { return mIsInternal; }
            set { SetPropertyValue("IsInternal", ref mIsInternal, value); }
        }

        /// <summary>
        /// Unit and duration are two plain ints; nothing here combines them or computes ReviewDate
        /// from them, and no range is checked.
        /// </summary>
        public int ReviewPeriodDurationUnit
        {
            get { return mReviewPeriodDurationUnit; }
            set { SetPropertyValue("ReviewPeriodDurationUnit", ref mReviewPeriodDurationUnit, value); }
        }

        public int ReviewPeriodDuration
        {
            get { return mReviewPeriodDuration; }
            set { SetPropertyValue("ReviewPeriodDuration", ref mReviewPeriodDuration, value); }
        }

        /// <summary>
        /// Reference to a SupplierApprovalBasis lookup row, stored in column
        /// SupplierApprovalBasisID; no association is declared, so the basis row has no collection
        /// of suppliers.
        /// </summary>
        [PersistentAttribute("SupplierApprovalBasisID")]
        public SupplierApprovalBasis SupplierApprovalBasis
        {
            get { return mSupplierApprovalBasis; }
            set { SetPropertyValue("SupplierApprovalBasis", ref mSupplierApprovalBasis, value); }
        }

        /// <summary>
        /// Same pattern for approval status, stored in SupplierApprovalStatusID.
        /// </summary>
        [PersistentAttribute("SupplierApprovalStatusID")]
        public SupplierApprovalStatus SupplierApprovalStatus
        {
            get { return mSupplierApprovalStatus; }
            set { SetPropertyValue("SupplierApprovalStatus", ref mSupplierApprovalStatus, value); }
        }

        [Size(-1)]
        public string BusinessScope
        {
            get { return mBusinessScope; }
            set { SetPropertyValue("BusinessScope", ref mBusinessScope, value); }
        }

        /// <summary>
        /// Free text up to 200 characters, with no scale enforced here.
        /// </summary>
        [Size(200)]
        public string Rating
        {
            get { return mRating; }
            set { SetPropertyValue("Rating", ref mRating, value); }
        }

        /// <summary>
        /// Points at one node of the SupplierCategory tree through SupplierCategoryID; no check
        /// here limits which node may be assigned.
        /// </summary>
        [PersistentAttribute("SupplierCategoryID")]
        public SupplierCategory SupplierCategory
        {
            get { return mSupplierCategory; }
            set { SetPropertyValue("SupplierCategory", ref mSupplierCategory, value); }
        }

        [Size(200)]
        public string City
        {
            get { return mCity; }
            set { SetPropertyValue("City", ref mCity, value); }
        }

        /// <summary>
        /// Set independently of SupplierApprovalStatus; changing the status does not touch this
        /// date.
        /// </summary>
        public DateTime  ApprovalDate
        {
            get { return mApprovalDate; }
            set { SetPropertyValue("ApprovalDate", ref mApprovalDate, value); }
        }

        [PersistentAttribute("CountryID")]
        public Common.Country Country
        {
            get { return mCountry; }
            set { SetPropertyValue("Country", ref mCountry, value); }
        }

        /// <summary>
        /// Stored as AccountManagerID without an index.
        /// </summary>
        [PersistentAttribute("AccountManagerID")]
        public Common.Person AccountManager
        {
            get { return mAccountManager; }
            set { SetPropertyValue("AccountManager", ref mAccountManager, value); }
        }

        [Size(-1)]
        public string ParentCompanyDetails
        {
            get { return mParentCompanyDetails; }
            set { SetPropertyValue("ParentCompanyDetails", ref mParentCompanyDetails, value); }
        }

        [Size(200)]
        public string Email1
        {
            get { return mEmail1; }
            set { SetPropertyValue("Email1", ref mEmail1, value); }
        }

        [Size(200)]
        public string Email2
        {
            get { return mEmail2; }
            set { SetPropertyValue("Email2", ref mEmail2, value); }
        }

        [Size(200)]
        public string Email3
        {
            get { return mEmail3; }
            set { SetPropertyValue("Email3", ref mEmail3, value); }
        }

        /// <summary>
        /// Plain int with no range check; nothing in this class reads it to pick among Email1,
        /// Email2 and Email3 or to fill PrimaryEmailAddress, so callers keep those consistent.
        /// </summary>
        public int DefaultEmailIndex
        {
            get { return mDefaultEmailIndex; }
            set { SetPropertyValue("DefaultEmailIndex", ref mDefaultEmailIndex, value); }
        }

        public DateTime ReviewDate
        {
            get { return mReviewDate; }
            set { SetPropertyValue("ReviewDate", ref mReviewDate, value); }
        }

        [Size(200)]
        public string PrimaryEmailAddress
        {
            get { return mPrimaryEmailAddress; }
            set { SetPropertyValue("PrimaryEmailAddress", ref mPrimaryEmailAddress, value); }
        }

        /// <summary>
        /// Stored beside City in its own 200-character column; no link to Country is enforced.
        /// </summary>
        [Size(200)]
        public string County
        {
            get { return mCounty; }
            set { SetPropertyValue("County", ref mCounty, value); }
        }

        /// <summary>
        /// Stored as ParentID; setting it moves this supplier into the new parent's Children.
        /// </summary>
        [Association("SupplierParentChild"), PersistentAttribute("ParentID")]
        public Supplier Parent
        {
            get { return mParent; }
            set { SetPropertyValue("Parent", ref mParent, value); }
        }

        /// <summary>
        /// Read-only collection from GetCollection, holding suppliers whose Parent is this one;
        /// change membership by setting each child's Parent or through this collection.
        /// </summary>
        [Association("SupplierParentChild", typeof(Supplier))]
        public XPCollection<Supplier> Children
        {
            get { return GetCollection<Supplier>("Children"); }
        }

        #endregion
    }
}
