/*
 * For each given non-conformance ID, loads the attachment paths linked to it through the
 * SelectIncidentLinkedAttachmentPaths query. It records them, all marked for deletion, in a
 * dictionary keyed by ID, and counts the paths across all IDs. The static factories wrap the IDs
 * in CheckCriteria and hand them to Session.Instance().GetObject; DataPortal_Fetch unpacks them,
 * and Fetch runs the query once per ID.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    [Serializable()]
    public class NonConformanceDeleteStatusCheck : BacchusReadOnlyBase<NonConformanceDeleteStatusCheck>
    {
        private ListDictionary mManagedAttachmentsToDelete;
        /// <summary>
        /// Running total across all IDs: 2 paths for one ID and 3 for another give 5.
        /// </summary>
        private int mPathsCount;

        private NonConformanceDeleteStatusCheck()
        {
            mManagedAttachmentsToDelete = new ListDictionary();
        }

        public ListDictionary ManagedAttachmentsToDelete
        {
            get { return mManagedAttachmentsToDelete; }
        }

        public int PathsCount
        {
            get { return mPathsCount; }
        }

        [Serializable()]
        private class CheckCriteria : CriteriaBase
        {
            public int[] mIDsList;

            public CheckCriteria(int[] idsList)
                : base(typeof(NonConformanceDeleteStatusCheck))
            {
                mIDsList = idsList;
            }
        }

        public static NonConformanceDeleteStatusCheck 
            GetNonConformanceDeleteStatusCheck(int nonConformanceID)
        {
            // The ID is wrapped in a one-element array so both overloads share the same fetch; the
            // as cast yields null if GetObject returns another type.
            return Session.Instance().GetObject(
                new CheckCriteria(new int[] { nonConformanceID })
                    ) as NonConformanceDeleteStatusCheck;
        }

        public static NonConformanceDeleteStatusCheck GetNonConformanceDeleteStatusCheck(int[] nonConformanceIDsList)
        {
            return Session.Instance().GetObject(
                new CheckCriteria(nonConformanceIDsList)
            ) as NonConformanceDeleteStatusCheck;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            CheckCriteria criteriaObj = (CheckCriteria)criteria;
            Fetch(criteriaObj.mIDsList);
        }

        private void Fetch(int[] idsList)
        {
            // Each ID gets its own query and reader, disposed by using before the next ID. An ID
            // listed twice makes ListDictionary.Add throw in PopulateDeleteInfo.
            foreach (int id in idsList)
            {
                using (SafeDataReader reader = new SafeDataReader(
                    DatabaseHelper.ExecuteReader("SelectIncidentLinkedAttachmentPaths", 
                        ConnectionFactory.GetParameter("IncidentID", id), 
                        ConnectionID)))
                {
                    PopulateDeleteInfo(id, reader);
                }
            }
        }

        private void PopulateDeleteInfo(int id, SafeDataReader attachmentPathsReader)
        {
            // SortedList keeps the paths in ascending order and throws ArgumentException if the
            // query returns the same path twice.
            SortedList attachmentsPathList = new SortedList();
            while (attachmentPathsReader.Read())
            {
                string path = attachmentPathsReader.GetString(0);
                bool delete = true;
                attachmentsPathList.Add(path, delete);
            }

            ArrayList pathList = new ArrayList();
            foreach (DictionaryEntry entry in attachmentsPathList)
            {
                // Inserting at index 0 reverses the sorted order, so paths a, b, c end up as c, b,
                // a.
                pathList.Insert(0, new PathDeleteInfo((string)entry.Key, (bool)entry.Value));
            }
            mPathsCount += pathList.Count;
            ManagedAttachmentsToDelete.Add(id, pathList);
        }
    }
}
