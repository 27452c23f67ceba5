/*
 * Exposes classification list types as read-only XPO objects. Values are loaded straight into
 * private fields mapped by Persistent attributes. The public properties are getters whose
 * PersistentAlias points at those fields, so they can still be used in criteria. AfterConstruction
 * refuses creation in code, so the type serves only as a read-only parent for ClassificationItem
 * through the ClassificationItems association.
 */
using System;
using DevExpress.Xpo;
using OblaVo.Bacchus.Security.Domain.Classifications;

namespace OblaVo.Bacchus.Security.Domain.Classifications
{
    public class ClassificationListType : XPLiteObject
    {
        private int mID;
        [Persistent("Name")] private string mName;
        [Persistent("SortType")] private int mSortType;
        [Persistent("IsArchived")] private bool mIsArchived;
        [Persistent("DateCreated")] private DateTime mDateCreated;
        [Persistent("CreatedByPersonID")] private int mCreatedByPersonID;
        [Persistent("ManagedType")] private bool mManagedType;

        /// <summary>
        /// XPO runs AfterConstruction only for objects newly created in code, not for objects
        /// loaded from the database. Loading works, while any attempt to create a list type throws.
        /// </summary>
        public override void AfterConstruction()
        {
            throw new Exception("Unsupported operation, ClassificationListType is for access to ClassificationItems only");
        }

        [Key(AutoGenerate = true)]
        public int ID
        {
            get { return mID; }
            set
            {
                if (mID == value)
                    return;
                int oldID = mID;
                mID = value;
                OnChanged("ID", oldID, value);
            }
        }

        /// <summary>
        /// The alias names the private field, so criteria and sorting on Name resolve to the stored
        /// mName value even though the property has no setter. The other aliased getters work the
        /// same way.
        /// </summary>
        [PersistentAlias("mName")]
        [Size(200), Indexed(Name = "Name")]
        public string Name
        {
            get { return mName; }
        }

        [PersistentAlias("mSortType")]
        public int SortType
        {
            get { return mSortType; }
        }

        [PersistentAlias("mIsArchived")]
        public bool IsArchived
        {
            get { return mIsArchived; }
        }

        [PersistentAlias("mDateCreated")]
        public DateTime DateCreated
        {
            get { return mDateCreated; }
        }

        [PersistentAlias("mCreatedByPersonID")]
        public int CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
        }

        [PersistentAlias("mManagedType")]
        public bool ManagedType
        {
            get { return mManagedType; }
        }

        /// <summary>
        /// Inverse of ClassificationItem.ListType, filled from items whose ListTypeID matches this
        /// ID.
        /// </summary>
        [Association("ClassificationItemReferencesClassificationListType", typeof(ClassificationItem))]
        public XPCollection<ClassificationItem> ClassificationItems
        {
            get { return GetCollection<ClassificationItem>("ClassificationItems"); }
        }

        public ClassificationListType(Session session) : base(session) { }
    }
}
