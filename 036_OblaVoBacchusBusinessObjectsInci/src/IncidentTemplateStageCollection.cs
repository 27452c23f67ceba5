/*
 * Holds the stages of one incident template. It is loaded by template ID through a stored
 * procedure and the session's GetList, with criteria passed back into DataPortal_Fetch. It builds
 * new stages, blank or based on an existing one, checks whether another stage already uses the
 * same stage type, and reports archived stage or action owners. An EndUpdate notification from a
 * stage makes it announce IsDirty and an item change at that stage's position.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using OblaVo.Bacchus.BusinessObjects.Common;
using Observer;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
    [Serializable()]
    public class IncidentTemplateStageCollection : WorkflowItemsCollection
    {
        /// <summary>
        /// Last value handed out by Counter. It starts at 0, so the first read returns 1.
        /// </summary>
        private int mCounter = 0;

        public IncidentTemplateStageCollection()
        {
            AllowSort = true;
            AllowEdit = true;
        }

        #region Business Methods

        public IncidentTemplateStage this[int index]
        {
            get { return InnerList[index] as IncidentTemplateStage; }
        }

        /// <summary>
        /// Public, and each read increments the value, so callers that read it get 1, 2, 3 and so
        /// on.
        /// </summary>
        public int Counter
        {
            get
            {
                mCounter++;
                return mCounter;
            }
        }
        /// <summary>
        /// True if any stage's owner is archived or any of its actions has an archived owner. An
        /// empty list gives false.
        /// </summary>
        public bool HasArchivedStageOrActionOwners()
        {
            return List.Cast<IncidentTemplateStage>().Any(p => p.OwnerIsArchived || p.HasArchivedActionOwners);
        }

        #endregion

        /// <summary>
        /// Treats each notification as a SimpleEvent and acts only on "EndUpdate", raising IsDirty
        /// and ItemChanged at the sending stage's index.
        /// </summary>
        protected override void OnNotification(EventBase evt)
        {
            SimpleEvent p = evt as SimpleEvent;

            if (p.Name.Equals("EndUpdate"))
            {
                NotifyEvent("IsDirty", IsDirty);
                OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, List.IndexOf(p.Value)));
            }
        }

        public IncidentTemplateStage AddNewIncidentTemplateStage()
        {
            IncidentTemplateStage stage = IncidentTemplateStage.NewIncidentTemplateStage();
            Add(stage);
            return stage;
        }

        /// <summary>
        /// The new stage is built from the existing one by NewIncidentTemplateStage, then appended
        /// like a blank stage.
        /// </summary>
        public IncidentTemplateStage AddNewIncidentTemplateStageBasedOn(IncidentTemplateStage existingTemplateStage)
        {
            IncidentTemplateStage stage = IncidentTemplateStage.NewIncidentTemplateStage(existingTemplateStage);
            Add(stage);
            return stage;
        }

        /// <summary>
        /// The check skips the stage with the same ID, so a stage already in the list does not
        /// count as its own duplicate. Example: stages with ID 1 and ID 2 that share a stage type
        /// make each report true.
        /// </summary>
        public bool IsStageTypeDuplicate(IncidentTemplateStage stageToCheck)
        {
            foreach (IncidentTemplateStage item in List)
            {
                if (item.StageTypeID == stageToCheck.StageTypeID && item.ID != stageToCheck.ID)
                {
                    return true;
                }
            }
            return false;
        }

        #region Criteria

        [Serializable()]
        private class Criteria : CSLA.CriteriaBase
        {
            public Criteria(int parentID) :
                base(typeof(IncidentTemplateStageCollection))
            {
                this.mParentID = parentID;
            }

            public int mParentID = -1;
        }

        #endregion
        #region Data Access

        /// <summary>
        /// Gets the incident templateStages object for the specified incident template.
        /// </summary>
        /// <param name="incidentTemplate">The incident template.</param>
        internal static IncidentTemplateStageCollection GetIncidentTemplateStageCollection(IncidentTemplate incidentTemplate)
        {
            // Passes criteria holding the template ID to the session's GetList, which comes back
            // into DataPortal_Fetch.
            return CSLAUtils.Session.Session2.Instance().GetList(new Criteria(incidentTemplate.ID)) as IncidentTemplateStageCollection;
        }

        protected override void DataPortal_Fetch(object criteria)
        {
            Criteria c = criteria as Criteria;
            Fetch(c.mParentID);
        }

        private void Fetch(IncidentTemplate incidentTemplate)
        {
            Fetch(incidentTemplate.ID);
        }

        private void Fetch(int templateID)
        {
            using (IDbConnection connection = this.CreateConnection())
            {
                connection.Open();

                try
                {
                    GotDotNet.ApplicationBlocks.Data.AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(this.Provider);

                    object[] paramValues = new object[1];
                    paramValues[0] = templateID;

                    using (CSLA.Data.SafeDataReader reader = new CSLA.Data.SafeDataReader(helper.ExecuteReader(connection, "SelectIncidentTemplateStageByIncidentTemplateID",
                        paramValues)))
                    {
                        // Rows are appended through List.Add without any duplicate or stage-type
                        // check.
                        while (reader.Read())
                            List.Add(IncidentTemplateStage.GetIncidentTemplateStage(reader));
                        reader.Close();
                    }
                }
                finally
                {
                    connection.Close();
                }
            }
        }

        #endregion

    }
}
