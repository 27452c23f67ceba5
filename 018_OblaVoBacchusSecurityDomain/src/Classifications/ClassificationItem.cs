/*
 * Maps a persisted tree of classification entries through XPO. Each item points to its parent item
 * and to the list type it belongs to, and the same named associations expose the reverse
 * collections on the parent item and on ClassificationListType. Setters other than ID go through
 * SetPropertyValue, which stores the value and raises change notification so the owning Session
 * tracks the edit. ID does the same by hand. Every instance is bound to the Session passed to its
 * constructor, which loads, tracks and saves it.
 */
using System;
using DevExpress.Xpo;
using OblaVo.Bacchus.Security.Domain.Classifications;

namespace OblaVo.Bacchus.Security.Domain.Classifications
{
    public class ClassificationItem : XPLiteObject
    {
        private int mID;
        private string mName;
        private string mCode;
        private string mDescription;
        private ClassificationItem mParent;
        private int mSortOrder;
        private int mForeignID;
        private string mCalculatedPath;
        private DateTime mDateCreated;
        private int? mCreatedByPersonID;
        private ClassificationListType mListType;
        private bool mIsVisible;

        /// <summary>
        /// AutoGenerate means the key is produced when the object is first saved, not assigned by
        /// callers.
        /// </summary>
        [Key(AutoGenerate = true)]
        public int ID
        {
            get { return mID; }
            set
            {
                // Equal values return early, so no change notification is raised and the object is
                // not marked as modified. Otherwise the old value is kept to pass to OnChanged.
                if (mID == value)
                    return;
                int oldID = mID;
                mID = value;
                OnChanged("ID", oldID, value);
            }
        }

        /// <summary>
        /// Stored in the ParentID column. The association name pairs it with Children, so setting
        /// Parent on an item also places it in that parent's Children collection. A null value
        /// leaves the item without a parent.
        /// </summary>
        [Association("ClassificationItemReferencesClassificationItem")]
        [Persistent("ParentID")]
        public ClassificationItem Parent
        {
            get { return mParent; }
            set { SetPropertyValue<ClassificationItem>("Parent", ref mParent, value); }
        }
        /// <summary>
        /// Reverse side of Parent, loaded by XPO on first access from items whose ParentID equals
        /// this item's ID.
        /// </summary>
        [Association("ClassificationItemReferencesClassificationItem", typeof(ClassificationItem))]
        public XPCollection<ClassificationItem> Children
        {
            get { return GetCollection<ClassificationItem>("Children"); }
        }

        /// <summary>
        /// Stored in ListTypeID and paired with ClassificationListType.ClassificationItems.
        /// </summary>
        [Persistent("ListTypeID")]
        [Association("ClassificationItemReferencesClassificationListType")]
        public ClassificationListType ListType
        {
            get { return mListType; }
            set { SetPropertyValue<ClassificationListType>("ListType", ref mListType, value); }
        }

        /// <summary>
        /// Column limited to 200 characters and indexed under the name Name. Code below follows the
        /// same pattern.
        /// </summary>
        [Size(200)]
        [Indexed(Name = "Name")]
        public string Name
        {
            get { return mName; }
            set { SetPropertyValue<string>("Name", ref mName, value); }
        }

        [Size(200)]
        [Indexed(Name = "Code")]
        public string Code
        {
            get { return mCode; }
            set { SetPropertyValue<string>("Code", ref mCode, value); }
        }

        [Size(2000)]
        public string Description
        {
            get { return mDescription; }
            set { SetPropertyValue<string>("Description", ref mDescription, value); }
        }

        public int SortOrder
        {
            get { return mSortOrder; }
            set { SetPropertyValue<int>("SortOrder", ref mSortOrder, value); }
        }

        public int ForeignID
        {
            get { return mForeignID; }
            set { SetPropertyValue<int>("ForeignID", ref mForeignID, value); }
        }

        /// <summary>
        /// Only a stored string here. Nothing in this class derives it from Parent.
        /// </summary>
        [Size(2000)]
        public string CalculatedPath
        {
            get { return mCalculatedPath; }
            set { SetPropertyValue<string>("CalculatedPath", ref mCalculatedPath, value); }
        }

        public DateTime DateCreated
        {
            get { return mDateCreated; }
            set { SetPropertyValue<DateTime>("DateCreated", ref mDateCreated, value); }
        }

        /// <summary>
        /// Nullable, so an item can be saved with no recorded creator, unlike the int creator on
        /// ClassificationListType.
        /// </summary>
        public int? CreatedByPersonID
        {
            get { return mCreatedByPersonID; }
            set { SetPropertyValue<int?>("CreatedByPersonID", ref mCreatedByPersonID, value); }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set { SetPropertyValue<bool>("IsVisible", ref mIsVisible, value); }
        }

        /// <summary>
        /// XPO calls this constructor both when loading rows and when code creates new items in the
        /// given session.
        /// </summary>
        public ClassificationItem(Session session) : base(session) { }
    }
}
