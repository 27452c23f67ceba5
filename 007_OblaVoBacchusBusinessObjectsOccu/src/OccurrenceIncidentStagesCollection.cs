/*
 * Holds the stages of one occurrence incident and keeps their numbers, stage types and target
 * dates in line with the parent incident. New stages are created, numbered from their siblings and
 * announced to observers around each add or remove, through the StageAdded, StageInserted,
 * StageRemoved and StageStateChanged events. Several members read the parent directly and expect
 * it to be an OccurrenceIncident. The Initialise methods and finding searches walk the stages in
 * list order. The collection is loaded by incident ID through the session or from a reader.
 */
using Csla;
using Csla.Data;
using System;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.Administration;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core.Workflow;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// Description of OccurrenceIncidentStagesCollection.
    /// </summary>
    [Serializable]
    [OblaVo.ActiveObjects.Register("___ALL_EVENTS___")]
    public class OccurrenceIncidentStagesCollection : BacchusBusinessListBase<OccurrenceIncidentStagesCollection, OccurrenceIncidentStage>
	{
		protected OccurrenceIncidentStagesCollection()
		{
            RegisterAndSubscribe();
        }
        public OccurrenceIncidentStage AddNewOccurrenceIncidentStage()
        {
            var newStage = GetNewStage();
            // Observers hear of the stage before it joins the list.
            Notify("StageAdded", newStage);
            this.Add(newStage);
            return newStage;
        }

        public OccurrenceIncidentStage InsertOccurrenceIncidentStage(OccurrenceIncidentStage stage, int insertStageID)
        {
            // A positive insertStageID sends StageInserted with the new stage's ID, its type
            // description and that insert ID, while zero or a negative value sends a plain
            // StageAdded. In both cases the stage is then appended with Add.
            if (insertStageID > 0)
            {
                var info = new ObserverEventArgs("StageInserted", new StageChangeInfo { StageID = stage.ID, StageTypeDescription = stage.StageTypeDescription, InsertStageID = insertStageID });
                Notify(info);
            }
            else
            {
                Notify("StageAdded", stage);
            }
            Add(stage);
            return stage;
        }

        public OccurrenceIncidentStage InsertNewOccurrenceIncidentStage(int insertStageID)
        {
            var newStage = GetNewStage();
            return InsertOccurrenceIncidentStage(newStage, insertStageID);
        }

        private OccurrenceIncidentStage GetNewStage()
        {
            OccurrenceIncidentStage newStage = OccurrenceIncidentStage.NewOccurrenceIncidentStage();
            // The stage is numbered before it is added, so its own number never counts toward the
            // highest.
            AssignNumber(newStage);
            return newStage;
        }
        
        protected override void RemoveItem(int index)
        {
            // The ID is read before removal, because afterwards the index refers to another item
            // or to none.
            int stageID = this[index].ID;
            base.RemoveItem(index);
            // Removal by ID goes through RemoveAt and so reaches this override as well, raising
            // StageRemoved after the item is gone.
            Notify("StageRemoved", stageID);
        }

        private void AssignNumber(OccurrenceIncidentStage stage)
        {
            OccurrenceIncident incident = Parent as OccurrenceIncident;

            // When the parent is not an incident, no number is assigned.
            if (incident != null)
            {
                string incidentNumber = incident.Number;
                int highestNumber = 0;

                // While the incident has no number, stages are counted by TempNumber as one more
                // than the highest among siblings. The first stage gets 1, and siblings 1 and 3
                // lead to 4.
                if (string.IsNullOrEmpty(incidentNumber))
                {
                    foreach (OccurrenceIncidentStage tempStage in this)
                    {
                        if (tempStage.TempNumber > highestNumber)
                        {
                            highestNumber = tempStage.TempNumber;
                        }
                    }
                    stage.TempNumber = ++highestNumber;
                }
                else
                {
                    foreach (OccurrenceIncidentStage tempStage in this)
                    {
                        // The part after the last dash is the stage counter, so dashes inside the
                        // incident number do not matter, and int.Parse throws FormatException if
                        // that part is not an integer. For example, incident AB-7 with stages
                        // AB-7-1 and AB-7-3 gives AB-7-4.
                        string[] splitValues = tempStage.Number.Split('-');
                        string lastPart = splitValues[splitValues.Length - 1];
                        if (int.Parse(lastPart) > highestNumber)
                        {
                            highestNumber = int.Parse(lastPart);
                        }
                    }
                    stage.Number =  string.Format("{0}-{1}", incidentNumber, ++highestNumber);
                }
            }
        }

        /// <summary>
        /// Should only be used internally by OccurrenceIncidentStage
        /// when FirstStageStartSaveMode = StageID
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        internal string GetPermanentStageNumber(int number)
        {
            // With a parent the result is the incident number, a dash and the number, so 5 under
            // AB-7 gives AB-7-5; without a parent it is just the number.
            if (Parent != null)
            { 
                return string.Format("{0}-{1}", (Parent as OccurrenceIncident).Number, number);
            }
            return number.ToString();
        }

        internal bool IsDuplicateStageType(int stageType, int stageID)
        {
            foreach (OccurrenceIncidentStage incidentStage in this)
            {
                // The stage with stageID is skipped, so a stage never counts as a duplicate of
                // itself.
                if (incidentStage.StageTypeID == stageType && incidentStage.ID != stageID)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool CanStageStart(int stageID)
        { 
            // The decision is left entirely to the parent incident.
            return (Parent as OccurrenceIncident).CanStageStart(stageID);
        }

        internal bool IncidentClosed
        {
            get { return (Parent as OccurrenceIncident).Closed; }
        }

        public OccurrenceIncident GetParentIncident()
        {
            if (Parent != null && Parent is OccurrenceIncident)
            {
                return (OccurrenceIncident)Parent;
            }
            else
            {
                return null;
            }
        }

        internal void InitialiseActions()
        {
            foreach (OccurrenceIncidentStage incidentStage in this)
            {
                incidentStage.InitialiseActions();
            }
        }

        internal void InitialiseFindings()
        {
            foreach (OccurrenceIncidentStage incidentStage in this)
            {
                incidentStage.InitialiseFindings();
            }
        }

        internal void InitialiseTeamMembers()
        {
            foreach (OccurrenceIncidentStage incidentStage in this)
            {
                incidentStage.InitialiseTeamMembers();
            }
        }

        internal void InitialiseAttachments()
        {
            foreach (OccurrenceIncidentStage incidentStage in this)
            {
                incidentStage.InitialiseAttachments();
            }
        }

        internal void InitialiseAttachmentItems()
        {
            foreach (OccurrenceIncidentStage incidentStage in this)
            {
                incidentStage.InitialiseAttachmentItems();
            }
        }

        public List<OccurrenceIncidentFinding> GetDeletedFindingList()
        {
            List<OccurrenceIncidentFinding> deletedFindingList = new List<OccurrenceIncidentFinding>();

            foreach (OccurrenceIncidentStage incidentStage in this)
            {
                // Findings are gathered from both current and deleted stages, and each stage is
                // told whether the parent incident itself is deleted.
                deletedFindingList.AddRange(incidentStage.GetDeletedFindings(base.Parent.IsDeleted));
            }
            foreach (OccurrenceIncidentStage incidentStage in base.DeletedList)
            {
                deletedFindingList.AddRange(incidentStage.GetDeletedFindings(base.Parent.IsDeleted));
            }

            return deletedFindingList;
        }

        public int FindingIndexByID(int findingID, FindingType findingType)
        {
            int index = -1;
            foreach (OccurrenceIncidentStage incidentStage in this)
            {
                // The result is the finding's index within the first stage that holds it, not a
                // position across all stages, and -1 when no stage holds it.
                index = incidentStage.FindingIndexByID(findingID, findingType);
                if (index > -1)
                {
                    break;
                }
            }
            return index;
        }

        public int FindingIndexByID(int findingID, FindingType findingType, out int stageIndex)
        {
            int index = -1;
            // stageIndex stays -1 when no stage holds the finding; otherwise it identifies the
            // stage that the returned index belongs to.
            stageIndex = -1;
            for (int stageCount = 0; stageCount < this.Count; stageCount++)
            {
                index = this[stageCount].FindingIndexByID(findingID, findingType);
                if (index > -1)
                {
                    stageIndex = stageCount;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Passes the ID change on to the parent incident.
        /// </summary>
        internal void UpdateStageId(int oldId, int ID)
        {
            (Parent as OccurrenceIncident).UpdateStageId(oldId, ID);
        }

        internal bool IsTargetDateGreaterThanIncident(SmartDate targetDate)
        {
            OccurrenceIncident parent = (OccurrenceIncident)Parent;
            // False is returned without any comparison when either the incident or the stage has
            // no target date.
            if (!string.IsNullOrEmpty(parent.TargetDate) && !targetDate.IsEmpty)
            {
                DateTime incidentTargetDate = parent.TargetDateTime;
                // A target with a time of day is an exact limit, so the stage date must be
                // strictly later. A target at midnight stands for the whole day, so the stage date
                // must be at or after the next midnight: for incident day D, a stage at D 15:00 is
                // allowed but one on D+1 is not.
                if (incidentTargetDate.TimeOfDay.Ticks > 0)
                {
                    return targetDate.Date.CompareTo(parent.TargetDateTime) > 0;
                }
                else
                {
                    return targetDate.Date.CompareTo(parent.TargetDateTime.AddDays(1)) > -1;
                }
            }
            return false;
        }
        #region Factory Methods

        internal static OccurrenceIncidentStagesCollection NewOccurrenceIncidentStagesCollection()
        {
            return new OccurrenceIncidentStagesCollection();
        }

        internal static OccurrenceIncidentStagesCollection GetOccurrenceIncidentStagesCollection(IBacchusGenericBusinessBase parent)
        {
            return GetOccurrenceIncidentStagesCollection(parent.ID);
        }

        internal static OccurrenceIncidentStagesCollection GetOccurrenceIncidentStagesCollection(int parentID)
        {
            // Stages are loaded by the parent incident's ID through the session.
            return (OccurrenceIncidentStagesCollection)Session.Instance().GetList(new DefaultCriteria(parentID, typeof(OccurrenceIncidentStagesCollection)));
        }

        internal static OccurrenceIncidentStagesCollection GetOccurrenceIncidentStagesCollection(SafeDataReader reader)
        {
            OccurrenceIncidentStagesCollection result = new OccurrenceIncidentStagesCollection();
            result.Fetch(reader);
            return result;
        }
        #endregion
        protected override OccurrenceIncidentStage PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentStage.GetOccurrenceIncidentStage(reader);
        }

        protected override string FetchSprocName
        {
            // Rows come from the procedure that selects stages by incident ID.
            get { return "SelectOccurrenceIncidentStagesByIncidentID"; }
        }

        protected override void OnNotification(IObservable sender, ObserverEventArgs e)
        {
            base.OnNotification(sender, e);

            // A change to a stage's closing person or closing date is raised again as
            // StageStateChanged, with that stage as the argument.
            if (e.Name.Equals("ClosedByPersonID") || e.Name.Equals("ClosedDate"))
            {
                OccurrenceIncidentStage stage = (OccurrenceIncidentStage)sender;
                Notify("StageStateChanged", stage);
            }
        }

        public void Remove(int id)
        {
            // Finds the position by ID and then removes the stage the same way as removal by
            // index.
            this.RemoveAt(this.IndexOfID(id));
        }
    }
}
