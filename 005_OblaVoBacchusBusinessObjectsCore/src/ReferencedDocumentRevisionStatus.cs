using System;
using System.Text;
using Csla.Data;
using OblaVo.Bacchus.DataAccess;
using Csla;
using System.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Utilities;
using System.Collections.Specialized;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
    /// <summary>
    /// This class Represents some status information about a Revision.
    /// </summary>
    [Serializable]
    public class ReferencedDocumentRevisionStatus : BacchusReadOnlyBase<ReferencedDocumentRevisionStatus>
    {
        private ReferencedDocumentRevisionStatus() { }

        /// <summary>
        /// True, if the current revision has a file, false otherwise.
        /// </summary>
        public bool CanViewFile { get; private set; }
        /// <summary>
        /// The currently active revision id (revision which is flagged 'latest').
        /// </summary>
        public int ActiveRevisionID { get; private set; }
        /// <summary>
        /// The currently active revision name (revision which is flagged 'latest').
        /// </summary>
        public string ActiveRevName { get; private set; }
        /// <summary>
        /// The currently active revision title (revision which is flagged latest).
        /// </summary>
        public string ActiveRevTitle
        {
            get
            {
                // Returns only the text after the first '-'. "B-Final" gives "Final", "A-B-C"
                // gives "B-C", and a name without '-' is returned whole. ActiveRevName is set only
                // in Fetch, so this requires a fetched object.
                if (ActiveRevName.IndexOf('-') > -1)
                    return ActiveRevName.Substring(ActiveRevName.IndexOf('-') + 1);
                else
                    return ActiveRevName;
            }
        }
        /// <summary>
        /// The currently active revision path (revision which is flagged 'latest').
        /// </summary>
        public string ActiveRevPath { get; private set; }
        /// <summary>
        /// The currently active revision reference (revision which is flagged 'latest').
        /// </summary>
        public string ActiveRevReference { get; private set; }
        /// <summary>
        /// The currently active revision can view file (revision which is flagged 'latest').
        /// </summary>
        public bool ActiveRevCanViewFile { get; private set; }
        /// <summary>
        /// The current revision reference.
        /// </summary>
        public string CurrentRevisionReference { get; private set; }

        /// <summary>
        /// Applies the status values set at the controller level when populating the controls.
        /// </summary>
        /// <param name="dictionary">The ListDictionary holding the status values.</param>
        private void ApplyStatusValues(ListDictionary dictionary)
        {
            // A null dictionary leaves every property at its default.
            if (null == dictionary)
                return;
            // Each key is optional. Values are cast directly, so a key holding the wrong type
            // throws InvalidCastException.
            if (dictionary.Contains("CanViewFile"))
                CanViewFile = (bool)dictionary["CanViewFile"];
            if (dictionary.Contains("ActiveRevisionID"))
                ActiveRevisionID = (int)dictionary["ActiveRevisionID"];
            if (dictionary.Contains("CurrentRevisionReference"))
                CurrentRevisionReference = (string)dictionary["CurrentRevisionReference"];
        }

        /// <summary>
        /// Copies the active revision's file flag and reference over the current ones.
        /// ActiveRevisionID is not changed.
        /// </summary>
        public void UpdateCurrentToActive()
        {
            CanViewFile = ActiveRevCanViewFile;
            CurrentRevisionReference = ActiveRevReference;
        }


        /// <summary>
        /// Factory method to create a new ReferencedDocumentStatus object given a set of status values.
        /// </summary>
        /// <param name="statusValues"></param>
        /// <returns></returns>
        public static ReferencedDocumentRevisionStatus NewReferencedDocumentRevisionStatus(ListDictionary statusValues)
        {
            // Built from the supplied values only, without touching the database. The ActiveRev
            // properties other than ActiveRevisionID keep their defaults.
            var item = new ReferencedDocumentRevisionStatus();
            item.ApplyStatusValues(statusValues);
            
            return item;
        }

        /// <summary>
        /// Gets the revision status for the given revision.
        /// </summary>
        /// <param name="revisionID">The revision to get status for</param>
        public static ReferencedDocumentRevisionStatus GetReferencedDocumentRevisionStatus(int revisionID)
        {
            return Session.Instance().GetObject(new DefaultCriteria(revisionID, typeof(ReferencedDocumentRevisionStatus))) as ReferencedDocumentRevisionStatus;
        }

        protected override void Fetch(int fetchID)
        {
            var idParam = ConnectionFactory.GetParameter("RevisionID", fetchID, -1, "Sql");

            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, idParam, ConnectionID)))
            { Fetch(reader, true); }
        }

        protected override void Fetch(SafeDataReader reader, bool textBased)
        {
            // First result set: the requested revision. Second result set: the revision flagged
            // latest. An empty set leaves its properties at their defaults.
            if (reader.Read())
            {
                // Read item count, which is the same as revision count.  If it's populated, then item has revisions.
                CanViewFile = reader.GetInt32("ItemCount") > 0;
                CurrentRevisionReference = reader.GetString("RevisionReference");
            }
            // Advances to the second result set whether or not the first one returned a row.
            reader.NextResult();
            if (reader.Read())
            {
                ActiveRevisionID = reader.GetInt32("ActiveRevID");
                ActiveRevName = reader.GetString("ActiveRevName");
                ActiveRevPath = reader.GetString("ActiveRevPath");
                ActiveRevReference = reader.GetString("ActiveRevReference");
                ActiveRevCanViewFile = reader.GetInt32("ActiveRevItemCount") > 0;
            }
        }

        protected override string FetchSprocName
        {
            get { return "SelectDocumentRevisionStatusByRevisionID"; }
        }
    }
}
