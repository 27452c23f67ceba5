/*
 * Child list of banding assignments that belongs to one module settings object. It is loaded
 * either through the session with criteria built from the parent's ID, or from a reader. Each row
 * becomes an assignment through GetTemplateAssignment(reader), which reads by position. AddNewCore
 * creates each new entry through the assignment factory, so it has a fresh ID and is marked as a
 * child.
 */
using System;

using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Security;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable]
	public class OccurrenceIncidentWizardTemplateAssignmentCollection : BacchusBusinessListBase<OccurrenceIncidentWizardTemplateAssignmentCollection, OccurrenceIncidentWizardTemplateAssignment>
	{
		private OccurrenceIncidentWizardTemplateAssignmentCollection()
		{
		}

		/// <summary>
		/// The new assignment is added to the list before it is returned, so callers receive an
		/// item the list already holds.
		/// </summary>
		protected override object AddNewCore()
		{
			OccurrenceIncidentWizardTemplateAssignment assignment = OccurrenceIncidentWizardTemplateAssignment.GetNewTemplateAssignment();

			this.Add(assignment);

			return assignment;
		}

		internal static OccurrenceIncidentWizardTemplateAssignmentCollection NewAssignmentCollection()
		{
			return new OccurrenceIncidentWizardTemplateAssignmentCollection();
		}

		internal static OccurrenceIncidentWizardTemplateAssignmentCollection GetAssignmentCollection(IBacchusGenericBusinessBase parent)
		{
			// The criteria carry the parent settings object's ID, so the list holds only that
			// parent's assignments.
			DefaultCriteria criteria = new DefaultCriteria(parent.ID, typeof(OccurrenceIncidentWizardTemplateAssignmentCollection));
			return (OccurrenceIncidentWizardTemplateAssignmentCollection)Session.Instance().GetList(criteria);
		}
		
		internal static OccurrenceIncidentWizardTemplateAssignmentCollection GetAssignmentCollection(Csla.Data.SafeDataReader reader)
		{
			OccurrenceIncidentWizardTemplateAssignmentCollection collection = new OccurrenceIncidentWizardTemplateAssignmentCollection();
			collection.Fetch(reader);
			return collection;
		}

		/// <summary>
		/// Each row must hold the four columns in the order that FetchViaIndex reads them.
		/// </summary>
		protected override OccurrenceIncidentWizardTemplateAssignment PopulateChildObject(Csla.Data.SafeDataReader reader)
		{
			return OccurrenceIncidentWizardTemplateAssignment.GetTemplateAssignment(reader);
		}

		/// <summary>
		/// The stored procedure that loads all assignment rows for one parent ID.
		/// </summary>
		protected override string FetchSprocName
		{
			get
			{
				return "SelectOccurrenceIncidentWizardTemplateAssignmentByParentID";
			}
		}
	}
}
