/*
 * Base for read-only reference list entries that may form a tree. Each entry holds an ID and a
 * name, and when hierarchical also a parent ID and a full path. Entries are filled either from a
 * reader row by Fetch, whose ordinal layout matches the field list that GetSelectProperties
 * builds, or by copying another IReferenceItem through ApplyValues. That copy raises an EndUpdate
 * notification unless the typed overload has switched it off.
 */
using System;
using Csla.Data;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// Base class for read only reference list items, optionally hierarchical.
    /// </summary>
    [Serializable]
    public abstract class ReferenceItem<T> : BacchusReadOnlyBase<T>, IReferenceItem
        where T : ReferenceItem<T>
    {
        protected bool mIsHierarchical;
        protected bool mHasChildren;
        protected int mParentID = -1;
        protected string mFullName = string.Empty;
        protected string mName = string.Empty;
        /// <summary>
        /// When false, the IReferenceItem copy skips the EndUpdate notification. Only the typed
        /// ApplyValues clears this flag, and it sets it back to true afterwards.
        /// </summary>
        private bool mRaiseUpdateEvent = true;

        protected ReferenceItem(bool isHierarchical)
        {
            mIsHierarchical = isHierarchical;
        }

        /// <summary>
        /// The field initializer has already set mRaiseUpdateEvent to true, so this copy raises
        /// EndUpdate. The ID is copied after the values, and mHasChildren is not copied.
        /// </summary>
        protected ReferenceItem(IReferenceItem fromItem)
        {
            ApplyValues(fromItem);
            SetID(fromItem.ID);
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

        public string DirectoryName
        {
            // TrimEnd strips trailing characters that occur anywhere in the name, not the name as
            // a suffix. For example, full name "Plant/Site" with name "Site" gives "Plant/".
            get { return mFullName.TrimEnd(mName.ToCharArray()); }
        }

        public virtual bool UseDynamicKey
        {
            get { return false; }
        }

        public override bool ApplyValues(T roObject)
        {
            if (null != roObject)
            {
                mRaiseUpdateEvent = false;
                // The cast selects the IReferenceItem overload instead of recursing into this one.
                ApplyValues((IReferenceItem)roObject);
                mRaiseUpdateEvent = true;
                return true;
            }
            // Only reached when roObject is null. The base handles it, and false reports that
            // nothing was copied.
            base.ApplyValues(roObject);
            return false;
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

            if (mRaiseUpdateEvent)
                base.Notify("EndUpdate", this);
        }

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

            // Non-hierarchical rows have no parent or path columns, so the full name falls back to
            // the name and the parent ID to -1.
            if (!IsHierarchical)
            {
                mFullName = Name;
                mParentID = -1;
            }
        }

        protected static FieldCollection GetSelectProperties(string listItemName, bool isHierarchical)
        {
            FieldCollection fields = new FieldCollection();
            // Fetch's ordinal branch assumes this order: ID at 0 and Name at 1, then ParentID at 2
            // and CalculatedPath at 3 only when hierarchical.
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
