using System;
using CSLA.Data;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// Base class for read only reference list items, optionally hierarchical.
    /// </summary>
    [Serializable]
    public abstract class ReferenceItem : BacchusReadOnlyBase, IReferenceItem
    {
        protected bool mIsHierarchical;
        protected bool mHasChildren;
        /// <summary>
        /// -1 means no parent. Non-hierarchical items are forced back to -1 after every fetch.
        /// </summary>
        protected int mParentID = -1;
        protected string mFullName = string.Empty;
        protected string mName = string.Empty;
        private bool mRaiseUpdateEvent = true;

        protected ReferenceItem(bool isHierarchical)
        {
            mIsHierarchical = isHierarchical;
        }

        /// <summary>
        /// Takes the values and ID of the given item (the business object or another read-only
        /// item); a null item leaves the defaults.
        /// </summary>
        protected ReferenceItem(IReferenceItem fromItem)
        {
            if (fromItem != null)
            {
                mRaiseUpdateEvent = false;
                ApplyValues(fromItem);
                mRaiseUpdateEvent = true;
                SetID(fromItem.ID);
            }
        }

        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// The full (path) name for hierarchical items, otherwise the name.
        /// </summary>
        public string FullName
        {
            get
            {
                if (!IsHierarchical)
                    return mName;
                return mFullName;
            }
        }

        public virtual string FriendlyName
        {
            get { return FullName; }
        }

        public bool IsHierarchical
        {
            get { return mIsHierarchical; }
        }

        public int ParentID
        {
            get { return mParentID; }
        }

        public bool HasChildren
        {
            get { return mHasChildren; }
        }

        /// <summary>
        /// Copies from another reference item without raising EndUpdate; other objects go to the
        /// base class.
        /// </summary>
        public override void ApplyValues(BacchusReadOnlyBase roObject)
        {
            IReferenceItem fromItem = roObject as IReferenceItem;
            if (fromItem == null)
            {
                base.ApplyValues(roObject);
                return;
            }
            mRaiseUpdateEvent = false;
            try
            {
                ApplyValues(fromItem);
            }
            finally
            {
                mRaiseUpdateEvent = true;
            }
        }

        /// <summary>
        /// Copies the values of the given item into this item.
        /// </summary>
        /// <param name="fromItem">The item to copy from</param>
        public virtual void ApplyValues(IReferenceItem fromItem)
        {
            if (fromItem == null)
                throw new ArgumentNullException("fromItem");

            mName = fromItem.Name;
            mParentID = fromItem.ParentID;
            mFullName = fromItem.FullName;
            mIsHierarchical = fromItem.IsHierarchical;

            // Raised only when called directly, so the list holding the item shows the change.
            if (mRaiseUpdateEvent)
                NotifyEvent("EndUpdate", this);
        }

        /// <summary>
        /// Text mode reads columns by name; ordinal mode needs the order ID, Name, ParentID, path,
        /// the order GetSelectProperties produces.
        /// </summary>
        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            if (textBased)
            {
                SetID(reader.GetInt32("ID"));
                mName = reader.GetString("Name");
                if (IsHierarchical)
                {
                    mParentID = reader.GetInt32("ParentID");
                    mFullName = reader.GetString("CalculatedPath");
                }
            }
            else
            {
                SetID(reader.GetInt32(0));
                mName = reader.GetString(1);
                if (IsHierarchical)
                {
                    mParentID = reader.GetInt32(2);
                    mFullName = reader.GetString(3);
                }
            }

            if (!IsHierarchical)
            {
                mFullName = Name;
                mParentID = -1;
            }

            // The ID is set, so the base applies the security.
            base.Fetch(reader, textBased);
        }

        /// <summary>
        /// The field order must match the ordinal reads in Fetch.
        /// </summary>
        protected static FieldCollection GetSelectProperties(string listItemName, bool isHierarchical)
        {
            FieldCollection fields = new FieldCollection();
            fields.Add(string.Format("{0}.ID", listItemName));
            fields.Add(string.Format("{0}.Name", listItemName));
            if (isHierarchical)
            {
                fields.Add(string.Format("{0}.ParentID", listItemName));
                fields.Add(string.Format("{0}.CalculatedPath", listItemName));
            }
            return fields;
        }
    }
}
