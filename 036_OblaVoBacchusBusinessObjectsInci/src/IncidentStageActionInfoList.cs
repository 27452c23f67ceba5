/*
 * Keeps a sortable, searchable read-only list of IncidentStageActionInfo rows in step with
 * incident changes. Rows are loaded through Session2 with a DynamicCriteria built from a
 * Condition, or straight from a reader, and the base class uses GetSelectFields and
 * PopulateROObject to build each row. The list listens on the Incident channel. A deleted incident
 * drops all of its rows, and an updated one drops rows whose stage or action is gone and refreshes
 * the rest.
 */
using System;
using CSLA.Data;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Administration;
using Observer;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// IncidentStageActionInfoList (read only list).
	/// </summary>
	[Serializable()]
	public class IncidentStageActionInfoList : BacchusReadOnlyCollectionBase2
	{
        protected IncidentStageActionInfoList()
        {
            /* force use of factory methods */
            this.AllowSort = true;
            this.AllowFind = true;
            this.RegisterToChannel(Incident.EventChannelName);
        }

        /// <summary>
        /// Returns null rather than throwing if the stored item is some other type.
        /// </summary>
        public IncidentStageActionInfo this[int index]
        {
            get
            {
                return List[index] as IncidentStageActionInfo;
            }
        }


        #region Factory Methods

        public static IncidentStageActionInfoList NewIncidentStageActionInfoList()
        {
            return new IncidentStageActionInfoList();
        }


		/// <summary>
		/// The result is cast with as, so it is null if Session2 hands back some other type.
		/// </summary>
		public static IncidentStageActionInfoList GetIncidentStageActionInfoList(Condition condition)
		{
            return Session2.Instance().GetList(
                new DynamicCriteria(condition, typeof(IncidentStageActionInfoList))) as IncidentStageActionInfoList;
 
		}

        /// <summary>
        /// Paged variant: results go to the listPaged callback along with the caller's state object
        /// instead of being returned.
        /// </summary>
        public static void PageIncidentStageActionInfoList(Condition condition,
            ListPagedCallback listPaged, object state)
        {
            Session2.Instance().PageList(
                new DynamicCriteria(condition, typeof(IncidentStageActionInfoList)),
                listPaged, state);
        }

        public static IncidentStageActionInfoList GetIncidentStageActionInfoList(SafeDataReader reader)
		{
			IncidentStageActionInfoList incidentStageActionInfoList = NewIncidentStageActionInfoList();
			incidentStageActionInfoList.Fetch(reader, false);
			return incidentStageActionInfoList;
		}
		#endregion
       
        #region BacchusReadOnlyCollectionBase2 override

        protected override FieldCollection GetSelectFields()
        {
            return IncidentStageActionInfo.GetSelectProperties();
        }

        protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
        {
           return IncidentStageActionInfo.GetIncidentStageActionInfo(reader); 
        }

        /// <summary>
        /// This list cannot create an item from an updated root object, so the base class gets
        /// NotSupportedException if it asks.
        /// </summary>
        protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase updatedObject)
        {
            throw new NotSupportedException();
        }


        /// <summary>
        /// Matches the root of every field path in IncidentStageActionInfo.GetSelectProperties.
        /// </summary>
        protected override string FetchContext
        {
            get { return "IncidentStageAction"; }
        }

        protected override BacchusReadOnlyCollectionBase2 CreateNewList()
        {
            return new IncidentStageActionInfoList();
        }

        protected override string FetchSprocName
        {
            get 
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks only the static ViewIncident permission for the list as a whole.
        /// </summary>
        protected override bool CanViewList()
        {
            return HasStaticPermission(OblaVo.Bacchus.Security.Common.SecurableCommandID.ViewIncident);
        }


        #endregion

        #region Observer

        /// <summary>
        /// Both branches walk the list from the end, so RemoveAt never shifts an item that has not
        /// been visited yet. For example, with Count 3 the indexes checked are 2, 1 and 0, and
        /// removing index 2 leaves 1 and 0 in place. Locked is cleared only around each removal and
        /// then set again.
        /// </summary>
        protected override void OnChannelNotification(EventBase evt)
        {
            ChannelEvent channel = evt as ChannelEvent;

            if (channel.Name.Equals(Incident.DeletedEventName))
            {
                Incident inc = evt.Source as Incident;
                if (inc != null)
                {
                    for (int idx = this.Count; idx > 0; idx--)
                    {
                        IncidentStageActionInfo actionInfo = this.List[idx - 1] as IncidentStageActionInfo;
                        if (actionInfo.IncidentID == inc.ID)
                        {
                            this.Locked = false;
                            this.RemoveAt(idx - 1);
                            this.Locked = true;
                        }
                    }
                }
            }
            if (channel.Name.Equals(Incident.UpdatedEventName))
            {
                Incident inc = evt.Source as Incident;
                if (inc != null && inc.IncidentStagesCollectionLoaded)
                {
                    for (int idx = this.Count; idx > 0; idx--)
                    {
                        IncidentStageActionInfo actionInfo = this[idx - 1];
                        if (actionInfo.IncidentID == inc.ID)
                        {
                            // A row whose StageID is no longer in the incident's stage collection
                            // is removed, and continue moves on to the next row.
                            if ((!inc.IncidentStagesCollection.Contains(actionInfo.StageID)) 
                                && (inc.ID == actionInfo.IncidentID))
                            {
                                this.Locked = false;
                                this.RemoveAt(idx - 1);
                                this.Locked = true;
                                continue; /* SKIP */
                            }
                            // Inside this loop, the row is removed when the stage with the row's
                            // StageID no longer contains the row's ID. For any stage that does not
                            // trigger removal, CopyValuesFromIncident refreshes the row from the
                            // incident.
                            foreach (IncidentStage stg in inc.IncidentStagesCollection)
                            {
                                if ((!stg.IncidentStageActionsCollection.Contains(actionInfo.ID))
                                    && (stg.ID == actionInfo.StageID))
                                {
                                    this.Locked = false;
                                    this.RemoveAt(idx - 1);
                                    this.Locked = true;
                                    continue; /* SKIP */
                                }
                                actionInfo.CopyValuesFromIncident(inc);
                            }
                        }
                    }
                }
            }
            // The base handler runs for every event, after any removals.
            base.OnChannelNotification(evt);
        }

        #endregion
    }
}
