/*
 * Persistent customer record in table yCustomer, holding contact details, up to three email
 * addresses, links to a country and two people, and a place in a customer tree. Every persistent
 * property goes through SetPropertyValue, so XPO marks the object changed on each set. Parent and
 * Children form the self-referencing CustomerParentChild association, stored through column
 * ParentID.
 */
using System;
using DevExpress.Xpo;

namespace IxteLin.Core.XpoEntity.Customer
{
    [PersistentAttribute("yCustomer")]
    public class Customer : OblaVo.Bacchus.Xpo.Common.BaseObject
    {
        #region member variables
        int mID = 0;
        private string mName;
        private Customer mParent;
        Common.Person mCreatedByPerson;
        Common.Person mAccountManager;
        DateTime mDateCreated;
        string mCalculatedPath;
        int mSortOrder;
        bool mIsVisible;
        string mAddress;
        string mCity;
        string mPostCode;
        Common.Country mCountry;
        string mTelephoneNumber;
        string mFax;
        string mWebsiteURL;
        string mReferenceNumber;
        DateTime mSince;
        string mEmail1;
        string mEmail2;
        string mEmail3;
        int mDefaultEmailIndex;
        string mPrimaryEmailAddress;
        string mCounty;
        #endregion

        public Customer(Session session)
            : base(session)
        {
        }

        #region properties

        [Size(200)]
        public string Name
        {
            get { return mName; }
            set { SetPropertyValue("Name", ref mName, value); }
        }

        /// <summary>
        /// Creator link, stored as foreign key CreatedByPersonID and indexed under the name Person.
        /// </summary>
        [PersistentAttribute("CreatedByPersonID"), Indexed(Name = "Person")]
        public Common.Person CreatedByPerson
        {
            get { return mCreatedByPerson; }
            set { SetPropertyValue("CreatedByPerson", ref mCreatedByPerson, value); }
        }

        /// <summary>
        /// Stored as AccountManagerID without an index; it may be a different person from
        /// CreatedByPerson.
        /// </summary>
        [PersistentAttribute("AccountManagerID")]
        public Common.Person AccountManager
        {
            get { return mAccountManager; }
            set { SetPropertyValue("AccountManager", ref mAccountManager, value); }
        }

        /// <summary>
        /// A non-nullable DateTime: if never set it holds DateTime.MinValue, and the same applies
        /// to Since.
        /// </summary>
        public DateTime DateCreated
        {
            get { return mDateCreated; }
            set { SetPropertyValue("DateCreated", ref mDateCreated, value); }
        }

        /// <summary>
        /// Stored as given, up to 2000 characters; nothing here derives it from Parent or updates
        /// it when the tree changes.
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
        /// Size -1 lets XPO create an unlimited-length text column, unlike the 200-character fields
        /// around it.
        /// </summary>
        [Size(-1)]
        public string Address
        {
            get { return mAddress; }
            set { SetPropertyValue("Address", ref mAddress, value); }
        }

        [Size(200)]
        public string City
        {
            get { return mCity; }
            set { SetPropertyValue("City", ref mCity, value); }
        }

        [Size(200)]
        public string PostCode
        {
            get { return mPostCode; }
            set { SetPropertyValue("PostCode", ref mPostCode, value); }
        }

        /// <summary>
        /// Reference to a Country row, stored in column CountryID.
        /// </summary>
        [PersistentAttribute("CountryID")]
        public Common.Country Country
        {
            get { return mCountry; }
            set { SetPropertyValue("Country", ref mCountry, value); }
        }

        [Size(200)]
        public string TelephoneNumber
        {
            get { return mTelephoneNumber; }
            set { SetPropertyValue("TelephoneNumber", ref mTelephoneNumber, value); }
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

        /// <summary>
        /// Only 20 characters long, far shorter than the other text fields.
        /// </summary>
        [Size(20)]
        public string ReferenceNumber
        {
            get { return mReferenceNumber; }
            set { SetPropertyValue("ReferenceNumber", ref mReferenceNumber, value); }
        }

        public DateTime Since
        {
            get { return mSince; }
            set { SetPropertyValue("Since", ref mSince, value); }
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
        /// Plain int with no range check here; nothing in this class reads it to choose among
        /// Email1, Email2 and Email3 or to fill PrimaryEmailAddress, so callers keep those values
        /// consistent.
        /// </summary>
        public int DefaultEmailIndex
        {
            get { return mDefaultEmailIndex; }
            set { SetPropertyValue("DefaultEmailIndex", ref mDefaultEmailIndex, value); }
        }

        [Size(200)]
        public string PrimaryEmailAddress
        {
            get { return mPrimaryEmailAddress; }
            set { SetPropertyValue("PrimaryEmailAddress", ref mPrimaryEmailAddress, value); }
        }

        /// <summary>
        /// Stored separately from City and Address, in its own 200-character column.
        /// </summary>
        [Size(200)]
        public string County
        {
            get { return mCounty; }
            set { SetPropertyValue("County", ref mCounty, value); }
        }

        /// <summary>
        /// Stored as ParentID; setting it adds this customer to the new parent's Children and takes
        /// it out of the old one's.
        /// </summary>
        [Association("CustomerParentChild"), PersistentAttribute("ParentID")]
        public Customer Parent
        {
            get { return mParent; }
            set { SetPropertyValue("Parent", ref mParent, value); }
        }

        /// <summary>
        /// Read-only: the collection comes from XPO through GetCollection and holds the customers
        /// whose Parent is this one; add children by setting their Parent or through this
        /// collection.
        /// </summary>
        [Association("CustomerParentChild", typeof(Customer))]
        public XPCollection<Customer> Children
        {
            get { return GetCollection<Customer>("Children"); }
        }

        #endregion
    }
}
