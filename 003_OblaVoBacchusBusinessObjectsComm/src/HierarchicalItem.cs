/*
 * Defines a read-only tree node that is loaded by object name and ID. Stored procedure names are
 * built from the object name: Select{name}ByPK for the node and Select{name}sByParentID for its
 * children. After reading its own row, a node loads its children, and each child in turn loads its
 * own, so the whole subtree is read recursively. Each level opens its own connection. Children are
 * linked as FirstChild followed by a NextSibling chain, and each child keeps a reference to its
 * parent, which FullName walks upward.
 */
using System;
using System.Text;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Data;
using Session = OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    /// <summary>
    /// A read only item in a hierarchy.
    /// </summary>
    [Serializable]
    public class HierarchicalItem : BacchusReadOnlyBase
    {
        #region Fields
        private string mName = string.Empty;
        /// <summary>
        /// This stays -1 until a row is read.
        /// </summary>
        private int mParentID = -1;
        private bool mCanDelete = false;
        private HierarchicalItem mParent = null;
        private HierarchicalItem mFirstChild = null;
        private HierarchicalItem mNextSibling = null;
        #endregion

        #region Properies        
        public string Name
        {
            get { return mName; }
        }

        public int ParentID
        {
            get { return mParentID; }
        }

        public bool CanDelete
        {
            get { return mCanDelete; }
            set { mCanDelete = value; }
        }

        public string FullName
        {
            get
            {
                if (mParent == null)
                    return Name;
                else
                    return String.Format("{0}\\{1}", mParent.FullName, Name);
            }
        }
        public HierarchicalItem FirstChild
        {
            get { return mFirstChild; }
        }
        public HierarchicalItem NextSibling
        {
            get { return mNextSibling; }
            set { mNextSibling = value; }
        }
        /// <summary>
        /// Only direct children are checked, not grandchildren. CanDelete defaults to false, so any
        /// child whose flag was never set makes this false. A node with no children returns true.
        /// </summary>
        public bool CanDeleteAllChildren
        {
            get
            {
                //Get all child nodes
                HierarchicalItem child = FirstChild;
                //if there are no children return true
                if (child == null)
                    return true;
                //return false if child cant be deleted
                if (child.CanDelete == false)
                    return false;
                //now loop the subsequent nodes and check them too
                child = child.NextSibling;
                while (child != null)
                {
                    if (child.CanDelete == false)
                        return false;
                    child = child.NextSibling;
                }
                return true;
            }
        }
        #endregion

        #region Factory Methods      
        private HierarchicalItem(HierarchicalItem parent)
        {
            mParent = parent;
        }

        private HierarchicalItem()
        {
            mParent = null;
        }      

        /// <summary>
        /// Returns a read only HierarchicalItem for the given object name and ID.
        /// </summary>
        /// <param name="objectName"></param>
        /// <param name="ID"></param>
        /// <returns>Returns a read only HierarchicalItem.</returns>
        public static HierarchicalItem GetHierarchicalItem(string objectName, int ID)
        {
            // SessionCallRequired decides whether the fetch goes through the session or straight
            // to DataPortal.Fetch. Both routes use the same criteria.
            if (SessionCallRequired)
                return Session.Session2.Instance().GetObject(
                    new Criteria(objectName, ID)) as HierarchicalItem;
            return DataPortal.Fetch(
                new Criteria(objectName, ID)) as HierarchicalItem;
        }

        /// <summary>
        /// Returns a read only version of HierarchicalItem from the SafeDataReader.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="reader"></param>
        /// <param name="objectName"></param>
        /// <returns>Returns a read only HierarchicalItem.</returns>
        internal static HierarchicalItem GetHierarchicalItem(HierarchicalItem parent, SafeDataReader reader, string objectName)
        {
            HierarchicalItem item = new HierarchicalItem(parent);
            // A child read from a row immediately builds its own subtree, using the by-parent
            // procedure for the same object name.
            item.Fetch(reader,
                String.Format("Select{0}sByParentID", objectName), objectName);
            return item;
        }
        #endregion

        #region Data Access
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;

            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    Fetch(conn, crit);
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// For objectName "Location", this yields "SelectLocationByPK" and
        /// "SelectLocationsByParentID". Only the first row is used. If there is no row, the item
        /// keeps an empty Name, ParentID -1 and no children.
        /// </summary>
        private void Fetch(IDbConnection conn, Criteria crit)
        {
            string objectName = crit.ObjectName;
            string pkSprocName = String.Format("Select{0}ByPK", objectName);
            string parentIDSprocName = String.Format("Select{0}sByParentID", objectName);

            AdoHelper helper = AdoHelper.CreateHelper(Provider);

            using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, pkSprocName, crit.ID)))
            {
                try
                {
                    if (reader.Read())
                        Fetch(reader, parentIDSprocName, objectName);
                }
                finally
                {
                    reader.Close();
                }
            }
        }

        //This does the actual fetch from the reader
        private void Fetch(SafeDataReader reader, string parentIDSprocName, string objectName)
        {
            SetID(reader.GetInt32("ID"));
            mName = reader.GetString("Name");
            mParentID = reader.GetInt32("ParentID");

            // Children are loaded while the caller's reader is still open. GetChildren uses a
            // fresh connection rather than the one that reader is on.
            GetChildren(parentIDSprocName, objectName);
        }

        private void GetChildren(string sprocName, string objectName)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    using (SafeDataReader subItems = new SafeDataReader(
                        helper.ExecuteReader(conn, sprocName, ID)))
                    {
                        try
                        {
                            // The counter is only used to spot the first row. For rows A, B and C,
                            // FirstChild is A, A.NextSibling is B, B.NextSibling is C, and
                            // C.NextSibling stays null.
                            int childrenCount = 0;
                            HierarchicalItem prevSibling = null;
                            while (subItems.Read())
                            {
                                // Recursion goes as deep as the tree. Each level keeps its
                                // connection and reader open while its children load.
                                HierarchicalItem childItem = GetHierarchicalItem(this, subItems, objectName);
                                if (childrenCount == 0)
                                    mFirstChild = childItem;
                                if (prevSibling != null)
                                    prevSibling.NextSibling = childItem;
                                prevSibling = childItem;
                                childrenCount += 1;
                            }
                        }
                        finally
                        {
                            subItems.Close();
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }
        #endregion

        [Serializable]
        private class Criteria : CriteriaBase
        {
            private string mObjectName = "";
            private int mID = -1;

            public Criteria(string objectName, int id) : base(typeof(HierarchicalItem))
            {
                mObjectName = objectName;
                mID = id;
            }

            public string ObjectName
            {
                get { return mObjectName; }
                set { mObjectName = value; }
            }

            public int ID
            {
                get { return mID; }
                set { mID = value; }
            }
        }
    }
}
