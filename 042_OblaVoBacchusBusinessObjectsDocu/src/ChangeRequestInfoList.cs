/*
 * Read-only, sortable and searchable list of change request summaries, loaded or paged through the
 * session with a dynamic condition and built with ChangeRequestInfo's column list and row factory.
 * The list listens on the "Document" channel and removes entries itself: the change requests of a
 * deleted document, and those an updated document no longer contains. Viewing needs the static
 * change-request view permission, and the view condition is rewritten for dynamic roles before the
 * fetch.
 */
using System;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.ServiceClient;
using System.Data.SqlClient;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
    [Serializable()]
    public class ChangeRequestInfoList : BacchusReadOnlyCollectionBase2
    {
        /// <summary>
        /// Creates a new collection
        /// </summary>
        private ChangeRequestInfoList()
        {          
            this.AllowSort = true;
            this.AllowFind = true;
            // Registering here means every list, whether created empty or loaded, receives
            // document events.
            RegisterToChannel("Document");
        }

        protected override void OnChannelNotification(global::Observer.EventBase evt)
        {
            global::Observer.ChannelEvent ce = evt as global::Observer.ChannelEvent;
            // For a deleted document, each of its change requests is looked for in the whole list,
            // not only among entries of that document.
            if (ce.Name.Equals("Deleted"))
            {
                Document doc = evt.Source as Document;
                if (doc != null)
                {
                    foreach (ChangeRequest changeRequest in doc.ChangeRequestsCollection)
                    {
                        // The loop runs from the end so that removing index i-1 does not shift
                        // entries still to be visited; with 3 entries and a match at index 1, the
                        // next step checks index 0, which is unchanged.
                        for (int i = this.Count; i > 0; i--)
                        {
                            ChangeRequestInfo ciInfo = this[i - 1];
                            if (ciInfo.ID == changeRequest.ID)
                            {
                                // The read-only list is unlocked just for the removal and locked
                                // again right after.
                                this.Locked = false;
                                this.RemoveAt(i-1);
                                this.Locked = true;
                            }
                        }
                    }
                }
            }
            if (ce.Name.Equals("Updated"))
            {
                Document doc = evt.Source as Document;
                // Returns without reaching the base handler when the source is not a document or
                // its change requests are not loaded, since Contains below needs that collection.
                if (doc == null || !doc.ChangeRequestsCollectionLoaded)
                {
                    return;
                }
                for (int i = this.Count; i > 0; i--)
                {
                    ChangeRequestInfo ciInfo = this[i - 1];
                    // Compares the entry's DocumentID with the document's DocumentID property;
                    // matching entries whose ID the document's collection no longer contains are
                    // removed.
                    if (ciInfo.DocumentID == doc.DocumentID)
                    {
                        if (!doc.ChangeRequestsCollection.Contains(ciInfo.ID))
                        {
                            this.Locked = false;
                            this.RemoveAt(i-1);
                            this.Locked = true;
                        }
                    }
                }
            }
            base.OnChannelNotification(evt);
        }

        /// <summary>
        /// ChangeRequestInfo list indexer
        /// </summary>
        /// <param name="index">Index value</param>
        /// <returns>A ChangeRequestInfo object</returns>
        public ChangeRequestInfo this[int index]
        {
            get
            {
                return List[index] as ChangeRequestInfo;
            }
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="ChangeRequestInfoList"/> collection.
        /// </summary>
        public static ChangeRequestInfoList NewChangeRequestInfoList()
        {
            return new ChangeRequestInfoList();
        }

        /// <summary>
        /// Factory method. Retrieves a <see cref="ChangeRequestInfoList"/> collection.
        /// </summary>
        public static ChangeRequestInfoList GetChangeRequestInfoList(Condition condition)
        {
            // The session fetches for the DynamicCriteria, and the result is cast with as, giving
            // null if another type comes back.
            return Session2.Instance().GetList(new DynamicCriteria(condition,
                                                                   typeof(ChangeRequestInfoList))) as ChangeRequestInfoList;
        }

        public static void PageChangeRequestInfoList(Condition condition, ListPagedCallback listPaged, object state)
        {
            // Delivers results through the paging callback instead of returning a list; state is
            // handed to the session unchanged.
            Session2.Instance().PageList(new DynamicCriteria(condition,
                                                                 typeof(ChangeRequestInfoList)), listPaged,state);
        }

        #region Select data grid

        /// <summary>
        /// Returns a QueryBuilder.FieldCollection object with required fields to use a select data grid object.
        /// </summary>
        /// <returns>QueryBuilder.FieldCollection</returns>
        protected override FieldCollection GetSelectFields()
        {
            // Shares ChangeRequestInfo's column list, so the column order matches what
            // GetChangeRequestInfo reads.
            return ChangeRequestInfo.GetSelectProperties();
        }

        /// <summary>
        /// Returns a read only business object from the populated SafeDataReader object
        /// </summary>
        /// <param name="reader">Populated SafeDataReader object</param>
        /// <returns>A BacchusReadOnlyBase object</returns>
        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
            return ChangeRequestInfo.GetChangeRequestInfo(reader);
        }

        #endregion

        protected override string FetchContext
        {
            get { return "ChangeRequest"; }
        }

        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return ChangeRequestInfoList.NewChangeRequestInfoList();
        }

        /// <summary>
        /// Checks only the static ChangeRequest_View permission, not per-instance rights.
        /// </summary>
        protected override bool CanViewList()
        {
            return BacchusReadOnlyCollectionBase2.HasStaticPermission(SecurableCommandID.ChangeRequest_View);
        }


        protected override OblaVo.Filters.Conditions.Condition ReplaceViewCondition(Condition fetchCondition, int userID)
        {
            // The fetch condition and user ID go to DocumentSecurityUtils, whose returned
            // condition is used for the view.
            return DocumentSecurityUtils.ReplaceConditionViewDynamicRoles(fetchCondition, userID);
        }
    }
}
