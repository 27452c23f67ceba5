/*
 * A server-side list of the findings recorded under one incident stage, holding both observation
 * findings and non-conformances. Fetch reads both kinds from one stored procedure with two result
 * sets. New observation findings take a temporary number from the owning incident, and
 * GetPermanentObservationFindingNumber builds the stage-prefixed permanent form. The list
 * subscribes to the IncidentNonConformance channel, so Added and Updated notifications insert or
 * refresh non-conformances for this stage and raise ItemChanged for bound views.
 */
using System;
using System.Linq;
using System.Data;
using System.Reflection;
using Csla;
using System.Collections.Generic;
using Csla.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using System.ComponentModel;
using OblaVo.Utilities;
using OblaVo.Observer;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
    /// <summary>
    /// The server collection of <see cref="OccurrenceIncidentFinding"/>
    /// </summary>
    [Serializable()]
    [Register()]
    [Subscribe("IncidentNonConformance")]
    public class OccurrenceIncidentFindingsCollection : BacchusBusinessListBase<OccurrenceIncidentFindingsCollection, OccurrenceIncidentFinding>
    {
        /// <summary>
        /// Name of the property read by reflection from notified objects to tell which stage they
        /// belong to; it is not a stage ID itself.
        /// </summary>
        private const string    StageID = "OccurrenceIncidentStageID";

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OccurrenceIncidentFindingsCollection"/> class.
        /// </summary>
        private OccurrenceIncidentFindingsCollection()
		{
			RegisterAndSubscribe();
		}
#endregion

		#region Add new methods (object instantiation then addition to collection)

		/// <summary>
		/// Adds a new <see cref="OccurrenceIncidentObservationFinding"/> object and returns it.
		/// </summary>
        public OccurrenceIncidentObservationFinding AddNewOccurrenceIncidentObservationFinding()
		{
            OccurrenceIncidentObservationFinding observationFinding = OccurrenceIncidentObservationFinding.NewOccurrenceIncidentObservationFinding();
            // The number is assigned before Add, so the item already carries its temp number when
            // the list raises its change events.
            AssignNumber(observationFinding);
			Add(observationFinding);
			return observationFinding;
		}


        public OccurrenceIncidentNonConformance AddNewOccurrenceIncidentNonConformance(BacchusBusinessBase relatedIncident)
        {
            OccurrenceIncidentNonConformance observationFinding =
                OccurrenceIncidentNonConformance.NewOccurrenceIncidentNonConformance(relatedIncident);
            // Non-conformances are added without a temp number.
            Add(observationFinding);
            return observationFinding;
        }

        public OccurrenceIncidentNonConformance AddNewOccurrenceIncidentNonConformance(ROIncident relatedIncident)
        {
            OccurrenceIncidentNonConformance observationFinding =
                OccurrenceIncidentNonConformance.NewOccurrenceIncidentNonConformance(relatedIncident);
            Add(observationFinding);
            return observationFinding;
        }
        

        internal string GetPermanentObservationFindingNumber(int number)
        {
            if (Parent != null)
            {
                // Prefixes the stage number: stage "12-3" and number 5 give "12-3-5", while a list
                // with no parent returns just "5". The parent must be an OccurrenceIncidentStage
                // for the cast.
                return string.Format("{0}-{1}", ((OccurrenceIncidentStage)Parent).Number, number);
            }
            else
            {
                return number.ToString();
            }
        }

		#endregion

        public OccurrenceIncidentStage GetParentStage()
        {
            // Returns null for a detached collection or a non-stage parent; callers such as
            // AddViaChannel check the result before use.
            if (Parent != null && Parent is OccurrenceIncidentStage)
            {
                return ((OccurrenceIncidentStage)Parent);
            }
            return null;
        }

        private void AssignNumber(OccurrenceIncidentObservationFinding incidentFinding)
        {
            // Only findings without a number get one. The chain from stage to its collection to
            // that collection's parent reaches the incident, so the next number comes from the
            // incident rather than from this list.
            if (String.IsNullOrEmpty(incidentFinding.Number))
            {
                OccurrenceIncident incident = Parent.ParentCollection.Parent as OccurrenceIncident;
                int tempNumber = incident.GetNextFindingNumber();
                incidentFinding.TempNumber = tempNumber;
            }
        }

		/// <summary>
		/// Gets a list of <see cref="OccurrenceIncidentFinding"/> whose status is deleted 
		/// or whose parent <see cref="OccurrenceIncidentStage"/> is deleted
		/// </summary>
		/// <returns></returns>
		internal List<OccurrenceIncidentFinding> GetDeletedFindings(bool parentStageIsDeleted)
		{
			List<OccurrenceIncidentFinding> list = new List<OccurrenceIncidentFinding>();

			// When the parent stage is deleted, every remaining finding is included, not only
			// those marked deleted.
			foreach(OccurrenceIncidentFinding finding in this)
			{
				if(finding.IsDeleted || parentStageIsDeleted)
				{
					list.Add(finding);
				}
			}

			// DeletedList holds the items CSLA has removed from the list; they are always
			// included.
			foreach(OccurrenceIncidentFinding finding in DeletedList)
			{
				list.Add(finding);
			}

			return list;
		}

		/// <summary>
		/// Returns a <see cref="OccurrenceIncidentFinding"/> which has this id if it exists in the collection, else null
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public OccurrenceIncidentFinding FindingByID(int id, FindingType findingType)
        {
			foreach (OccurrenceIncidentFinding finding in this)
			{
                // For NonConformance lookups, the id may match either NonConformanceID or the
                // finding's own ID, and the first finding in list order that matches either way is
                // returned. For example, FindingByID(7, NonConformance) returns a non-conformance
                // whose NonConformanceID is 7 even if its ID is 12.
                if (findingType == FindingType.NonConformance 
                    && finding is OccurrenceIncidentNonConformance 
                    && ((OccurrenceIncidentNonConformance)finding).NonConformanceID == id)
                {
                    return finding;
                }
                if (finding.ID == id && finding.FindingType == findingType)
                {
                    return finding;
                }
			}
			return null;
		}

        protected override OccurrenceIncidentFinding GetListObject(OccurrenceIncidentFinding busObj)
        {
            // The type is passed as well, so an observation finding that shares an ID with a
            // non-conformance is not returned for it.
            return FindingByID(busObj.ID, busObj.FindingType);
        }

        /// <summary>
        /// Creates a new instance of the collection.
        /// </summary>
        /// <returns></returns>
        internal static OccurrenceIncidentFindingsCollection NewOccurrenceIncidentFindingsCollection()
        {
            OccurrenceIncidentFindingsCollection collection = new OccurrenceIncidentFindingsCollection();
            return collection;
        }

        ///<summary>
		///Gets a collection of <see cref="OccurrenceIncidentFinding"/> objects belonging to the 
		///parent passed in parameter.
		///</summary>
		///<returns>a collection of <see cref="OccurrenceIncidentFinding"/> objects</returns>
        internal static OccurrenceIncidentFindingsCollection GetOccurrenceIncidentFindingsCollection(IBacchusGenericBusinessBase parent)
        {
            // Loaded through the session, with the parent's ID as the criteria.
            OccurrenceIncidentFindingsCollection collection = (OccurrenceIncidentFindingsCollection)Session.Instance().GetList(new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentFindingsCollection)));
            return collection;
        }

        /// <summary>
		///Gets a collection of <see cref="OccurrenceIncidentFinding"/> objects populated from the 
		///reader passed in parameter.
		///</summary>
		///<returns>a collection of <see cref="OccurrenceIncidentFinding"/> objects</returns>
        internal static OccurrenceIncidentFindingsCollection GetOccurrenceIncidentFindingsCollection(SafeDataReader reader)
        {
            OccurrenceIncidentFindingsCollection collection = new OccurrenceIncidentFindingsCollection();
            collection.Fetch(reader);
            return collection;
        }

        /// <summary>
        /// Update already loaded <see cref="OccurrenceIncidentNonConformance"/>
        /// from a full set of <see cref="OccurrenceIncidentFinding"/> 
        /// that contains the fully populated internal <see cref="Incident"/>s
        /// </summary>
        /// <param name="updatedFindings"></param>
        internal void UpdateFindings(OccurrenceIncidentFindingsCollection updatedFindings)
        {
            // Only non-conformances already in this list are refreshed; observation findings and
            // unknown IDs are ignored, and nothing is added or removed.
            foreach (OccurrenceIncidentFinding updatedFinding in updatedFindings)
            {
                if (updatedFinding is OccurrenceIncidentNonConformance)
                {
                    OccurrenceIncidentNonConformance originalFinding = FindingByID(updatedFinding.ID, FindingType.NonConformance) as OccurrenceIncidentNonConformance;
                    if (originalFinding != null)
                    {
                        originalFinding.CopyValuesFrom((OccurrenceIncidentNonConformance)updatedFinding);
                        // Values are copied into the existing object, so it keeps its place in the
                        // list; ItemChanged at its index tells bound views to redraw that row.
                        OnListChanged(new System.ComponentModel.ListChangedEventArgs(ListChangedType.ItemChanged, IndexOf(originalFinding)));
                    }
                }
            }
        }

        protected override void Fetch(int parentID)
        {
            IDataParameter param = ConnectionFactory.GetParameter("ParentID", parentID, -1, "Sql");
            using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(FetchSprocName, param, ConnectionID)))
            {
                // The procedure returns two result sets in a fixed order: observation findings
                // first, then non-conformances after NextResult. Reading them in another order
                // would build rows into the wrong type.
                while (reader.Read())
                {
                    Add(OccurrenceIncidentObservationFinding.GetOccurrenceIncidentObservationFinding(reader));
                }
                reader.NextResult();
                while (reader.Read())
                {
                    Add(OccurrenceIncidentNonConformance.GetOccurrenceIncidentNonConformance(reader));
                }
            }
        }

        protected override string FetchSprocName
        {
            get
            {
                return "SelectOccurrenceIncidentFindingsByOccurrenceIncidentStageID";
            }
        }

        /// <summary>
        /// This is called by an active object subscription
		/// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
        {
            // Notifications whose value is not a BacchusBusinessBase are ignored, as are names
            // other than Added and Updated.
            Common.BacchusBusinessBase business = e.Value as Common.BacchusBusinessBase;
            if (business != null)
            {
                switch (e.Name)
                {
                    case "Added":
                        AddViaChannel(business);
                        break;

                    case "Updated":
                        Update(business);
                        break;
                }
            }
        }

        private void AddViaChannel(Common.BacchusBusinessBase incident)
        {
            // Reads the stage ID by reflection, so any notified type with an
            // OccurrenceIncidentStageID property works, and types without one are skipped. The
            // property value must be a boxed int for the cast below.
            PropertyInfo idProperty = incident.GetType().GetProperty(StageID);
            if (idProperty != null)
            {
                object idValue = idProperty.GetValue(incident, null);
                OccurrenceIncidentStage parentStage = GetParentStage();
                // Only items for this collection's own stage are added; a list with no parent
                // stage adds nothing.
                if(parentStage != null && (int)idValue == parentStage.ID)
                {
                    AddNewOccurrenceIncidentNonConformance(incident);
                }
            }
        }

        private void Update(Common.BacchusBusinessBase incident)
        {
            // Looked up as a non-conformance, so the incident's ID may match either the finding's
            // NonConformanceID or its ID.
            OccurrenceIncidentNonConformance incidentFinding = FindingByID(incident.ID, FindingType.NonConformance) as OccurrenceIncidentNonConformance;
            if (incidentFinding != null)
            {
                incidentFinding.CopyValues(incident);
                // Sends the same ItemChanged signal as UpdateFindings, for changes pushed over the
                // channel.
                OnListChanged(new System.ComponentModel.ListChangedEventArgs(System.ComponentModel.ListChangedType.ItemChanged, IndexOf(incidentFinding)));
            }
        }
    }
}
