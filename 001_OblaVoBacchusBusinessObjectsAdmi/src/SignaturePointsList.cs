/*
 * Typed root collection of SignaturePoint objects. Loading goes through Session2 with a
 * DefaultCriteria that names this type and carries an optional search condition. The base
 * collection then calls the overrides here to get the select fields and the fetch context, and to
 * turn each reader row into a SignaturePoint. Paged loading starts with
 * BeginPageSignaturePointsList and is completed with EndPageSignaturePointsList.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
    /// <summary>
    /// Type-safe collection
    /// </summary>
    [Serializable]
    public class SignaturePointsList : BacchusRootCollectionBase2
    {
        private SignaturePointsList()
        {
            /* require use of factory method */
        }

        public SignaturePoint this[int index]
        {
            // The as cast yields null if the stored element is not a SignaturePoint.
            get { return List[index] as SignaturePoint; }
        }

        public void Add(SignaturePoint type)
        {
            base.Add(type);
        }

        public void Remove(SignaturePoint type)
        {
            base.Remove(type);
        }

        public bool Contains(SignaturePoint type)
        {
            return base.Contains(type);
        }

        /// <summary>
        /// Builds an empty list without any database access.
        /// </summary>
        public static SignaturePointsList NewSignaturePointsList()
        {
            return new SignaturePointsList();
        }

        public static SignaturePointsList GetSignaturePointsList()
        {
            return GetSignaturePointsList(null);
        }

        public static SignaturePointsList GetSignaturePointsList(Condition searchCondition)
        {
            // Returns null if the session's result is not a SignaturePointsList.
            return Session2.Instance().GetList(new DefaultCriteria(searchCondition, typeof(SignaturePointsList))) as SignaturePointsList;
        }

        public static IAsyncResult BeginPageSignaturePointsList(Condition condition, ListPagedCallback listPaged, AsyncCallback completed, object state)
        {
            // The listPaged callback and the completed callback are handed to the session
            // unchanged, together with the caller's state object.
            return Session2.Instance().BeginPageList(new DefaultCriteria(condition, typeof(SignaturePointsList)), listPaged, completed, state);
        }

        /// <summary>
        /// Call this with the IAsyncResult from BeginPageSignaturePointsList to finish the paged
        /// load.
        /// </summary>
        public static void EndPageSignaturePointsList(IAsyncResult ar)
        {
            Session2.Instance().EndPageList(ar);
        }

        protected override FieldCollection GetSelectFields()
        {
            return SignaturePointBase.GetSelectProperties();
        }

        protected override  BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
        {
            // Rows are read by position, so they must follow the column order of the fields
            // returned by GetSelectFields.
            return SignaturePoint.GetSignaturePoint(reader);
        }

        protected override BacchusRootCollectionBase2 GetNewList()
        {
            return NewSignaturePointsList();
        }

        protected override string GetFetchContext()
        {
            // Matches the "SignaturePoint" prefix used for the select fields.
            return "SignaturePoint";
        }
    }
}
