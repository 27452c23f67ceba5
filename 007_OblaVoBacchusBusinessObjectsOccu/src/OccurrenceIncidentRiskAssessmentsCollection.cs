using System;
using System.Collections.Generic;

using Csla;
using Csla.Data;
using Csla.Validation;

using OblaVo.Utilities;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Administration;

using OblaVo.Bacchus.ServiceClient;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Traceability;
using OblaVo.ActiveObjects;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// Business object type OccurrenceIncidentRiskAssessmentsCollection 
	/// (editable list).<br/>
	/// This is a generated <see cref="OccurrenceIncidentRiskAssessmentsCollection"/> business object.
	/// </summary>
    [Serializable()]
    [RegisterAttribute("___ALL_EVENTS___")]	
	public class OccurrenceIncidentRiskAssessmentsCollection :
		BacchusBusinessListBase<OccurrenceIncidentRiskAssessmentsCollection, OccurrenceIncidentRiskAssessment>
	{
		#region Business Methods

        private OccurrenceIncidentRiskAssessmentsCollection()
        {
        }

        /// <summary>
        /// Adds a new risk assessment that is not tied to a finding and returns it so the caller
        /// can fill it in. Its body is the same as AddNewOccurrenceIncidentRiskAssessment().
        /// </summary>
        public OccurrenceIncidentRiskAssessment AddNewV6OccurrenceIncidentRiskAssessment()
        {
            OccurrenceIncidentRiskAssessment item = OccurrenceIncidentRiskAssessment.NewOccurrenceIncidentRiskAssessment();
            Add(item);
            return item;
        }

        /// <summary>
        /// Creates default 
        /// </summary>
        public OccurrenceIncidentRiskAssessment AddNewOccurrenceIncidentRiskAssessment()
        {
            OccurrenceIncidentRiskAssessment item = OccurrenceIncidentRiskAssessment.NewOccurrenceIncidentRiskAssessment();
            Add(item);
            return item;
        }

        /// <summary>
        /// Creates new  
        /// </summary>
        public OccurrenceIncidentRiskAssessment AddNewOccurrenceIncidentRiskAssessment(OccurrenceIncidentFinding finding)
        {
            // The new assessment is created from the given finding, then added to this list, so it
            // becomes a child of this collection.
            OccurrenceIncidentRiskAssessment item = OccurrenceIncidentRiskAssessment.NewOccurrenceIncidentRiskAssessment(finding);
            Add(item);
            return item;
        }

        /// <summary>
        /// If this collection is contained with an Incident, return this incident.
        /// </summary>
        /// <returns>The parent incident or null</returns>
        public OccurrenceIncident GetParentIncident()
        {
            // Parent can be some other owner, so the type test makes this return null instead of
            // throwing an invalid cast.
            if (Parent != null && Parent is OccurrenceIncident)
            {
                return (OccurrenceIncident)Parent;
            }
            return null;
        }

        /// <summary>
        /// Returns the number of outstanding risk assessments.
        /// </summary>
        public int OutstandingCount
        {
            get 
            {
                int result = 0;
                
                // Counts every item whose Performed flag is false, including items marked deleted
                // that are still in the list. An empty list gives 0.
                foreach (OccurrenceIncidentRiskAssessment assessment in this)
	            {
		            if (!assessment.Performed)
                    {
                        result++;
                    } 
	            }
                return result; 
            }
        }

		#endregion

		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="OccurrenceIncidentRiskAssessmentsCollection"/> collection.
		/// </summary>
        internal static new OccurrenceIncidentRiskAssessmentsCollection NewOccurrenceIncidentRiskAssessmentsCollection()
        {
            return new OccurrenceIncidentRiskAssessmentsCollection();
		}
   
		/// <summary>
		/// Factory method. Loads a <see cref="OccurrenceIncidentRiskAssessmentsCollection"/> object from the given <paramref name="parent"/>.
		/// </summary>
		/// <param name="parent">The parent id.</param>
		internal static new OccurrenceIncidentRiskAssessmentsCollection GetOccurrenceIncidentRiskAssessmentsCollection(IBacchusGenericBusinessBase parent)
		{

            // The list is loaded through the session from the parent's ID, so parent must not be
            // null.
            return (OccurrenceIncidentRiskAssessmentsCollection)Session.Instance().GetList(new BacchusBusinessListBase<OccurrenceIncidentRiskAssessmentsCollection, OccurrenceIncidentRiskAssessment>.DefaultCriteria(parent.ID, typeof(OccurrenceIncidentRiskAssessmentsCollection)));
		}
		/// <summary>
		/// Factory method. Loads a <see cref="OccurrenceIncidentRiskAssessmentsCollection"/> collection from the database,
		/// based on given criteria.
		/// </summary>
		/// <param name="reader">Datareader to load from.</param>
        internal static OccurrenceIncidentRiskAssessmentsCollection GetOccurrenceIncidentRiskAssessmentsCollection(SafeDataReader reader)
		{
			OccurrenceIncidentRiskAssessmentsCollection list = new OccurrenceIncidentRiskAssessmentsCollection();
			list.Fetch(reader);
            return list;
		}
		#endregion

		#region Data Access

        /// <summary>
        /// Called once for each row while fetching, and turns that row into one child assessment.
        /// </summary>
        protected override OccurrenceIncidentRiskAssessment PopulateChildObject(SafeDataReader reader)
        {
            return OccurrenceIncidentRiskAssessment.GetOccurrenceIncidentRiskAssessment(reader);
        }

        protected override string FetchSprocName
        {
            get { return "SelectOccurrenceIncidentRiskAssessmentsByIncidentID"; }
        }

        /// <summary>
        /// Delete the record with the specified id from the collection
        /// </summary>
        /// <param name="id">The id of the item to delete</param>
        public void RemoveById(int id)
        {
            // IndexOfID must find the id. An unknown id leads to an out-of-range RemoveAt.
            RemoveAt(IndexOfID(id));
        }

        /// <summary>
        /// Collects deleted assessments from both places they can be. Items flagged IsDeleted that
        /// are still in the list come first, then the items in DeletedList. An empty result means
        /// nothing was removed.
        /// </summary>
        internal List<OccurrenceIncidentRiskAssessment> GetDeletedRiskAssessments()
        {
            List<OccurrenceIncidentRiskAssessment> result = new List<OccurrenceIncidentRiskAssessment>();

            foreach (OccurrenceIncidentRiskAssessment assessment in this)
            {
                if (assessment.IsDeleted)
                {
                    result.Add(assessment);
                }
            }
            //The problem is that deleted items end up in secondary list so should
            //be added.
            foreach (OccurrenceIncidentRiskAssessment riskAssessment in DeletedList)
			{
				result.Add(riskAssessment);
			}
            return result;
        }

		#endregion
	}
}
