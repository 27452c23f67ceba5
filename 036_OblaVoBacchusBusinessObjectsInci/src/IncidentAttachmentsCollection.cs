using System;
using System.Data;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentAttachmentsCollection : AttachmentsCollection
    {
        /// <summary>
        /// Despite its name this returns the attachment at the given position, not the position of
        /// an item.
        /// </summary>
        public IncidentAttachment IndexOf(int index)
        {
            return List[index] as IncidentAttachment;
        }

        /// <summary>
        /// Adds an <see cref="IncidentAttachment"/> object to the collection.
        /// </summary>
        /// <param name="item">The <see cref="IncidentAttachment"/> to add.</param>
        public void Add(IncidentAttachment item)
        {

            // Duplicate attachments are not added a second time.
            if (!Contains(item))
                List.Add(item);
        }

        /// <summary>
        /// Creates a new <see cref="IncidentAttachment"/> object, adds it to the collection
        /// and returns a reference to it to the caller.
        /// </summary>
        /// <returns>A reference to the newly created <see cref="IncidentAttachment"/>.</returns>
        public IncidentAttachment AddNewIncidentAttachment()
        {
            IncidentAttachment incidentAttachment = IncidentAttachment.NewIncidentAttachment();
            Add(incidentAttachment);
            return incidentAttachment;
        }

        /// <summary>
        /// Removes an <see cref="IncidentAttachment"/> object from the collection.
        /// </summary>
        /// <param name="item">The <see cref="IncidentAttachment"/> to remove.</param>
        public void Remove(IncidentAttachment item)
        {
            if (Contains(item))
                List.Remove(item);
        }

        /// <summary>
        /// Removes an <see cref="IncidentAttachment"/> object from the collection.
        /// </summary>
        /// <param name="ID">The ID of the <see cref="IncidentAttachment"/> from the collection.</param>
        public void Remove(int ID)
        {
            // Only the first attachment with that ID is removed; an unknown ID does nothing.
            foreach (IncidentAttachment incidentAttachment in this)
            {
                if (incidentAttachment.ID.Equals(ID))
                {
                    Remove(incidentAttachment);
                    break;
                }
            }
        }

        /// <summary>
        /// Checks if an <see cref="IncidentAttachment"/> object is contained within the collection.
        /// </summary>
        /// <param name="ID">The ID of the <see cref="IncidentAttachment"/>  to check.</param>
        /// <returns>True one of the items has ID.</returns>
        public bool Contains(int ID)
        {
            foreach (IncidentAttachment incidentAttachment in List)
                if (incidentAttachment.ID.Equals(ID))
                    return true;
            return false;

        }

        /// <summary>
        /// Checks if an <see cref="IncidentAttachment"/> object is contained within the collection.
        /// </summary>
        /// <param name="item">The <see cref="IncidentAttachment"/>  to check.</param>
        /// <returns>True one of the items has the same ID as the passed <see cref="IncidentAttachment"/>.</returns>
        public bool ContainsDeleted(IncidentAttachment item)
        {
            // Looks only among attachments removed and waiting to be deleted when the incident is
            // saved.
            foreach (IncidentAttachment incidentAttachment in deletedList)
                if (incidentAttachment.Equals(item))
                    return true;
            return false;
        }

        /// <summary>
        /// Checks if an <see cref="IncidentAttachment"/> object is contained within the collection.
        /// </summary>
        /// <param name="ID">The ID of the <see cref="IncidentAttachment"/>  to check.</param>
        /// <returns>True one of the items has ID.</returns>
        public bool ContainsDeleted(int ID)
        {
            foreach (IncidentAttachment incidentAttachment in deletedList)
                if (incidentAttachment.ID.Equals(ID))
                    return true;
            return false;
        }

        #region Construction and Initialisation

        /// <summary>
        /// A child collection, saved through its incident; sorting and finding are turned on for
        /// binding.
        /// </summary>
        private IncidentAttachmentsCollection()
        {
            AllowSort = true;
            AllowFind = true;
            MarkAsChild();
        }
        #endregion //Construction and Initialisation

        #region Factory Methods

        /// <summary>
        /// Factory method. Creates a new <see cref="IncidentAttachmentsCollection"/> item.
        /// </summary>
        /// <returns>A reference to the created <see cref="IncidentAttachmentsCollection"/>.</returns>
        /// <remarks>
        /// Create a new object fill it with default values from the database.
        /// </remarks>
        internal static IncidentAttachmentsCollection NewIncidentAttachmentsCollection()
        {
            return new IncidentAttachmentsCollection();
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="IncidentAttachmentsCollection"/> item.
        /// </summary>
        /// <returns>A reference to the created <see cref="IncidentAttachmentsCollection"/>.</returns>
        /// <remarks>
        /// Fetch from the database all elements where the parent's ID matches the one passed.
        /// </remarks>
        internal static IncidentAttachmentsCollection
            GetIncidentAttachmentsCollection(Incident parent)
        {
            // The direct cast throws if the session returns another type, unlike the as-cast used
            // for items.
            return (IncidentAttachmentsCollection)Session2.Instance().GetList(
                new Criteria(parent.ID));
        }
        #endregion //Factory Methods

        #region Data Access

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria crit = criteria as Criteria;
            Fetch(crit.mParentID);
        }

        private void Fetch(Incident parent)
        {
            Fetch(parent.ID);
        }

        private void Fetch(int parentID)
        {
            using (IDbConnection dbConnection = CreateConnection())
            {
                dbConnection.Open();
                try
                {
                    AdoHelper Helper = AdoHelper.CreateHelper(Provider);

                    // Loads the incident's attachments with one query; their items are left
                    // unloaded until first accessed.
                    using (SafeDataReader dr = new SafeDataReader(Helper.ExecuteReader(dbConnection,
                        "SelectIncidentAttachmentsByIncidentIDOnIncidentID", parentID)))
                    {

                        try
                        {
                            while (dr.Read())
                            {
                                List.Add(IncidentAttachment.GetIncidentAttachment(dr));
                            }
                        }
                        finally
                        {
                            // The reader is closed before the connection, and both are closed even
                            // if a row fails to load.
                            dr.Close();
                        }
                    }
                }
                finally
                {
                    dbConnection.Close();
                }
            }
        }

        #endregion //Data Access

        #region BusinessObjectSpecific
        /// <summary>
        /// Same as AddNewIncidentAttachment, returned as the base Attachment type for shared code.
        /// </summary>
        public override Attachment AddNewAttachment()
        {
            IncidentAttachment incidentAttachment = IncidentAttachment.NewIncidentAttachment();
            Add(incidentAttachment);
            return incidentAttachment;
        }
        #endregion //BusinessObjectSpecific

        #region CSLA Requirements
        [Serializable()]
        private class Criteria : CriteriaBase
        {
            public int mParentID = -1;
            public Criteria(int parentID)
                : base(typeof(IncidentAttachmentsCollection))
            {
                mParentID = parentID;
            }

        }
        #endregion //SLA Requirements
    }
}
