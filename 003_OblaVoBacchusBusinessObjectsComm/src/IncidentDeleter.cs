/*
 * Deletes an incident inside the caller's transaction, and returns a list of messages describing
 * anything that stopped the delete. If other database objects reference the incident, apart from a
 * fixed set of excluded types, a message is added and nothing is deleted. Otherwise the delete
 * runs, bracketed by an audit transaction when auditing is installed. IncidentDeleteStatusCheck
 * separately gathers each incident's distinct attachment paths from
 * SelectIncidentLinkedAttachmentPaths. It stores them under the incident ID and keeps a running
 * total of the paths.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CSLA;
using CSLA.Data;
using System.Collections;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using Session = OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
    public class IncidentDeleter : BacchusBusinessBase
    {
        #region Fields
        ArrayList mBrokenRules;
        IDbTransaction mTransaction;
        #endregion

        #region Properties
        public ArrayList IncidentBrokenRules
        {
            get { return mBrokenRules; }
        }
        #endregion

        #region Factory Methods
        private string mIncNumber = string.Empty;
        /// <summary>
        /// The caller owns the transaction. This class only runs commands on it and never commits
        /// or rolls it back.
        /// </summary>
        private IncidentDeleter(int incidentID, string number, IDbTransaction trans)
        {
            SetID(incidentID);
            mTransaction = trans;
            mIncNumber = number;
            mBrokenRules = new ArrayList();
        }

        /// <summary>
        /// returns a broken rules description
        /// </summary>
        /// <param name="incidentID"></param>
        public static ArrayList DeleteIncident(int incidentID, string number, IDbTransaction trans)
        {
            // Null means nothing was attempted, because the call came from a client using a remote
            // portal. An empty list means the delete went ahead.
            if (DataPortal.IsRemotePortal && CodeRunning.OnClient())
                return null;

            IncidentDeleter deleter = new IncidentDeleter(incidentID, number, trans);
            deleter.DeleteIncident();
            return deleter.IncidentBrokenRules;
        }
        #endregion

        #region Data Access
        private void DeleteIncident()
        {
            ReferenceChecker checker = new ReferenceChecker();
            // Reference types in the excluded list do not block the delete. Any other reference
            // adds a message and returns before the audit logger is created.
            if (checker.FlatItemHasReferences("Incident", GetExcludedReferences(), ID))
            {
                //Cant delete the Incident since there are references
                mBrokenRules.Add(string.Format("Incident {0} that you are attempting to delete is referenced by another object in the db", mIncNumber));
                return;
            }

            BusinessObjectAuditLogger auditLogger = new BusinessObjectAuditLogger(IdentityUtils.GetCurrentUserConnectionID());
            try
            {
                if (auditLogger.Installed)
                    auditLogger.BeginTransaction();

                GotDotNet.ApplicationBlocks.Data.AdoHelper helper = AdoHelper.CreateHelper(ConfigurationSettings.AppSettings["Provider"]);

                // A feature switch chooses which delete procedure is used.
                string deleteSprocName = ApplicationServerClientProxy.DefaultInstance().IsFeatureEnabled(BooleanKeyType.OccurrenceIndicatorAllowed) ?
                    "DeleteIncidentWithOccurrenceByPK" : "DeleteIncidentByPK";
                // If the delete or the audit steps throw, the audit transaction is rolled back and
                // the exception is rethrown. The caller's transaction is left to the caller.
                helper.ExecuteNonQuery(mTransaction, deleteSprocName, ID);

                if (auditLogger.Installed)
                {
                    // The audit entry is written after the delete, with this object and its
                    // incident number as the friendly name.
                    auditLogger.PopulateLogEntry(IdentityUtils.GetCurrentUserSessionID(), -1, ModuleKey.Incidents,
                        FriendlyName, SecurableObjectType.Incident, this, null, null);
                    auditLogger.CommitTransaction();
                }
            }
            catch (Exception)
            {
                auditLogger.RollbackTransaction();
                throw;
            }
        }

        private string[] GetExcludedReferences()
        {
            // These are the types whose references do not count as blocking the delete.
            return new string[] { "Batch", "IncidentAttachment", "IncidentEquipmentItem", "IncidentNote", "IncidentStage",
                                  "IncidentFolderIncident",
                                  "OccurrenceIncidentStageNonConformance",
                                  "OccurrenceIncidentNonConformance"};
        }
        #endregion
                
        #region IReferenceItem Members
        protected override CSLA.CriteriaBase NewCriteria()
        {
            return null;
        }

        public override string FriendlyName
        {
            get { return mIncNumber; }
        }

        protected override void ReFetch()
        {
        }
        #endregion
    }

    [Serializable]
    public class IncidentDeleteStatusCheck : BacchusReadOnlyBase
    {
        #region Fields
        System.Collections.Specialized.ListDictionary mManagedAttachmentsToDelete = null;
        int mPathsCount = 0;
        #endregion

        #region Properties
        public System.Collections.Specialized.ListDictionary ManagedAttachmentsToDelete
        {
            get { return mManagedAttachmentsToDelete; }
        }

        public int PathsCount
        {
             get { return mPathsCount; }
        }
        #endregion

        #region Factory Methods
        IncidentDeleteStatusCheck()
        {
            mManagedAttachmentsToDelete = new System.Collections.Specialized.ListDictionary();
        }

        public static IncidentDeleteStatusCheck GetIncidentDeleteStatusCheck(int incidentID)
        {
            return Session.Session2.Instance().GetObject(new Criteria(new int[] { incidentID })) 
                        as IncidentDeleteStatusCheck;
        }

        public static IncidentDeleteStatusCheck GetIncidentDeleteStatusCheck(int[] incidentIDsList)
        {
            return Session.Session2.Instance().GetObject(new Criteria(incidentIDsList))
                        as IncidentDeleteStatusCheck;
        }
        #endregion

        #region Data Access
        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = (Criteria)criteria;

            Fetch(crit.mIDsList);
        }

        private void Fetch(int[] idsList)
        {
            using (IDbConnection conn = CreateConnection())
            {
                conn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(Provider);

                    // Each incident gets its own reader on the one shared connection, and each
                    // reader is closed before the next one opens.
                    foreach (int ID in idsList)
                    {
                        using (SafeDataReader attachmentPathsReader = new SafeDataReader(
                            helper.ExecuteReader(conn, "SelectIncidentLinkedAttachmentPaths", ID)))
                        {
                            try
                            {
                                PopulateDeleteInfo(ID, attachmentPathsReader);
                            }
                            finally
                            {
                                attachmentPathsReader.Close();
                            }
                        }
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
        }

        private void PopulateDeleteInfo(int ID, SafeDataReader attachmentPathsReader)
        {
            // A SortedList orders the paths. Its Add throws ArgumentException if the same path
            // comes back twice for one incident.
            SortedList pathStatusMap = new SortedList();
            
            while (attachmentPathsReader.Read())
                pathStatusMap.Add(attachmentPathsReader.GetString(0), true);

            ArrayList thisPathStatusList = new ArrayList();
            // Inserting at index 0 reverses the sorted order, so "a", "b", "c" becomes c, b, a.
            // Every path is given the status true.
            foreach (System.Collections.DictionaryEntry manAttachment in pathStatusMap)
                thisPathStatusList.Insert(0, new PathDeleteInfo((string)manAttachment.Key, (bool)manAttachment.Value));
            
            mPathsCount += thisPathStatusList.Count;
            // ListDictionary.Add throws if the same incident ID appears twice in the input array.
            mManagedAttachmentsToDelete.Add(ID, thisPathStatusList);
        }

        [Serializable]
        private class Criteria : CriteriaBase
        {
            public int[] mIDsList;

            public Criteria(int[] idsList)
                : base(typeof(IncidentDeleteStatusCheck))
            {
                mIDsList = idsList;
            }
        }
        #endregion
    }
}
