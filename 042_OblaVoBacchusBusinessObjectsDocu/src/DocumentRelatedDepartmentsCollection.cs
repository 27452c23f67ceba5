/*
 * Holds the departments linked to one document as a child list of DocumentRelatedDepartment items,
 * loaded by the owning document's ID. GetDocumentRelatedDepartmentsCollection wraps that ID in the
 * private Criteria and hands it to Session2. DataPortal_Fetch unpacks the same Criteria type, runs
 * one stored procedure and adds one child per row. After loading, the Add overloads skip any item
 * that Contains finds by Equals, Remove takes items out of the live list, and ContainsDeleted
 * searches deletedList instead.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class DocumentRelatedDepartmentsCollection : BacchusBusinessCollectionBase
    {

        #region Constructors

        /// <summary>
        /// Private, so instances come only from the static factories. MarkAsChild makes the list
        /// part of its owning document rather than an object saved on its own.
        /// </summary>
        private DocumentRelatedDepartmentsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }

        #endregion

        /// <summary>
        /// Read-only typed access; the as cast yields null instead of throwing if the slot holds
        /// another type.
        /// </summary>
        public DocumentRelatedDepartment this[int index]
        {
            get
            {
                return (this.List[index] as DocumentRelatedDepartment);
            }
        }

        /// <summary>
        /// Copies another list into this one as fresh items. Each source item's ID and
        /// DepartmentDescription go onto a new item made by AddNewDocumentDepartment, so the source
        /// instances themselves are never shared.
        /// </summary>
        public void Add(DocumentRelatedDepartmentsCollection existingDepartments)
        { 
            foreach (DocumentRelatedDepartment d in existingDepartments)
            {
                DocumentRelatedDepartment rd = AddNewDocumentDepartment(d.ID);
                rd.DepartmentDescription = d.DepartmentDescription;
            }
        }

        public void Add(DocumentRelatedDepartment item)
        {
            // Duplicates are dropped silently: the item is added only when Contains finds no item
            // equal to it.
            if (!Contains(item)) List.Add(item);
        }

        public DocumentRelatedDepartment AddNewDocumentDepartment()
        {
            // -1 serves as the ID of a department not yet chosen.
            return AddNewDocumentDepartment(-1);
        }

        public DocumentRelatedDepartment AddNewDocumentDepartment(int relatedDepartmentID)
        {
            DocumentRelatedDepartment rc = DocumentRelatedDepartment.NewDocumentRelatedDepartment(relatedDepartmentID);
            Add(rc);
            return rc;
        }

        public DocumentRelatedDepartment AddNewDocumentDepartment(RODepartment department)
        {
            // The ID comes from the department and the description from its FullName, so the new
            // item carries the name next to the ID.
            DocumentRelatedDepartment rt = DocumentRelatedDepartment.NewDocumentRelatedDepartment(department.ID);
            rt.DepartmentDescription = department.FullName;
            Add(rt);
            return rt;
        }

        public void Remove(DocumentRelatedDepartment item)
        {
            if (Contains(item)) this.List.Remove(item);
        }

        /// <summary>
        /// Removes only the first item whose ID matches; with no match nothing changes.
        /// </summary>
        public void Remove(int ID)
        {
            foreach (DocumentRelatedDepartment rd in List)
            {
                if (rd.ID.Equals(ID))
                {
                    Remove(rd);
                    // The loop must stop here, because the list was just changed and its
                    // enumerator cannot go on after that.
                    break;
                }
            }
        }

        /// <summary>
        /// Delegates to the inherited CopyTo with the given list and returns its result unchanged.
        /// </summary>
        internal bool UpdateDocumentRelatedDepartments(DocumentRelatedDepartmentsCollection relatedDepartments)
        {
            return CopyTo(relatedDepartments);
        }

        public bool Contains(DocumentRelatedDepartment item)
        {
            foreach (DocumentRelatedDepartment rd in List)
            {
                if (rd.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on ID alone, unlike Contains(item), which relies on Equals.
        /// </summary>
        public bool Contains(int ID)
        {
            foreach (DocumentRelatedDepartment rd in List)
            {
                if (rd.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as Contains(item), but run over deletedList rather than the live list.
        /// </summary>
        public bool ContainsDeleted(DocumentRelatedDepartment item)
        {
            foreach (DocumentRelatedDepartment rd in deletedList)
            {
                if (rd.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public bool ContainsDeleted(int ID)
        {
            foreach (DocumentRelatedDepartment rd in deletedList)
            {
                if (rd.ID.Equals(ID))
                {
                    return true;
                }
            }
            return false;
        }

        internal static DocumentRelatedDepartmentsCollection NewDocumentRelatedDepartmentsCollection()
        {
            return new DocumentRelatedDepartmentsCollection();
        }

        /// <summary>
        /// The result is cast with as, so anything returned that is not this type comes back as
        /// null.
        /// </summary>
        internal static DocumentRelatedDepartmentsCollection GetDocumentRelatedDepartmentsCollection(Document parent)
        {
            return Session2.Instance().GetList(new Criteria(parent.DocumentID)) as DocumentRelatedDepartmentsCollection;
        }

        #region Data Access

        [Serializable()]
        private class Criteria : CriteriaBase
        {
            /// <summary>
            /// -1 stands only until the constructor stores the parent ID.
            /// </summary>
            public int mParentID = -1;

            public Criteria(
               int parentID) : base(typeof(DocumentRelatedDepartmentsCollection))
            {
                this.mParentID = parentID;
            }
        }

        /// <summary>
        /// Expects the Criteria defined here; any other criteria type makes the as cast yield null,
        /// and reading mParentID then throws NullReferenceException.
        /// </summary>
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria dataPortalCriteria = criteria as Criteria;
            Fetch(dataPortalCriteria.mParentID);
        }

        private void Fetch(Document parent)
        {
            Fetch(parent.DocumentID);
        }

        private void Fetch(int parentID)
        {
            // The connection is opened here and closed in the outer finally, so it is released
            // even when the query or reading a row throws.
            using (IDbConnection connection = CreateConnection())
            {
                // open the connection
                connection.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    // Runs the stored procedure with parentID as its only argument and wraps the
                    // reader in SafeDataReader, which the item factory reads its columns from.
                    using (SafeDataReader reader = new SafeDataReader(
                                                        helper.ExecuteReader(
                                                           connection, "SelectDocumentRelatedDepartmentsByDocumentIDOnDocumentID", parentID
                                                        )
                                                    )
                          )
                    {
                        try
                        {
                            // Note: We do not call IsNew = false for the child collection items
                            while (reader.Read())
                            {
                                // Each row becomes one child through the item's own factory and
                                // goes straight into List, so the duplicate check in Add is not
                                // applied while loading.
                                List.Add(DocumentRelatedDepartment.GetDocumentRelatedDepartment(reader));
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
                    // close the connection since it could be pooled
                    connection.Close();
                }
            }
        }

        #endregion //Data Access

    }
}
