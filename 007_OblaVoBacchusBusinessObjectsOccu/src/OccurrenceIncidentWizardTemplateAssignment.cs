/*
 * Concrete banding assignment that belongs to a module settings object. It can be created new,
 * fetched by ID through the session, or built from a reader row read by position. GetServerObject
 * finds the matching server-side assignment in the parent's BandingAssignments.
 */
using System;
using System.Linq;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Core;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.Administration;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	/// <summary>
	/// OccurrenceIncidentWizardTemplateAssignment (editable child object).<br/>
	/// This is a generated <see cref="OccurrenceIncidentWizardTemplateAssignment"/> business object.
	/// </summary>
	[Serializable()]
	public class OccurrenceIncidentWizardTemplateAssignment : 
      OccurrenceIncidentWizardTemplateAssignmentBase<OccurrenceIncidentWizardTemplateAssignment>
	{
		private OccurrenceIncidentWizardTemplateAssignment() { }
		
		internal static OccurrenceIncidentWizardTemplateAssignment GetNewTemplateAssignment()
		{
			return new OccurrenceIncidentWizardTemplateAssignment();
		}

		public static OccurrenceIncidentWizardTemplateAssignment GetTemplateAssignment(int id)
		{
			DefaultCriteria criteria = new DefaultCriteria(id, typeof(OccurrenceIncidentWizardTemplateAssignment));
			return (OccurrenceIncidentWizardTemplateAssignment)Session.Instance().GetObject(criteria);
		}
		
		/// <summary>
		/// Passing false makes Fetch read by position: ID, ModuleSettingsID, MatrixBandingID, then
		/// OccurrenceIncidentTemplateID.
		/// </summary>
		public static OccurrenceIncidentWizardTemplateAssignment GetTemplateAssignment(Csla.Data.SafeDataReader reader)
		{
			OccurrenceIncidentWizardTemplateAssignment newAssignment = new OccurrenceIncidentWizardTemplateAssignment();
			newAssignment.Fetch(reader, false);
			return newAssignment;	
		}

		protected override OccurrenceIncidentWizardTemplateAssignment GetServerObject(IBacchusGenericBusinessBase parentServerObject)
		{
			if (parentServerObject == null)
			{
				return null;
			}

			OccurrenceIncidentWizardModuleSettings parentObject = (OccurrenceIncidentWizardModuleSettings)(object)parentServerObject;
			// A new parent has nothing in storage, so its in-memory collection is searched as it
			// is. An existing parent is reset and reloaded so the search sees stored data. Either
			// way the result is null when no assignment has this ID.
			if (parentObject.IsNew)
			{
				return parentObject.BandingAssignments.FirstOrDefault(o => o.ID == this.ID);
			}
			else
			{
				parentObject.ResetCollections();
				parentObject.LoadBandingAssignmentCollection();

				return parentObject.BandingAssignments.FirstOrDefault(o => o.ID == this.ID);
			}
		}
	}
}
