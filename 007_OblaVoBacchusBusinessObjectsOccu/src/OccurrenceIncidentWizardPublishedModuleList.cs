/*
 * Root list of published modules fetched through the session with an optional search condition.
 * The query columns come from GetSelectProperties, and each row is built by the reader overload
 * that reads by position. Each instance registers and subscribes to notifications when it is
 * constructed. An "Added" notification appends the sent module to the list, and the base then
 * handles every notification.
 */
using System;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
	[Serializable()]
	public class OccurrenceIncidentWizardPublishedModuleList : OblaVo.Bacchus.BusinessObjects.Core.BacchusRootListBase<OccurrenceIncidentWizardPublishedModuleList, OccurrenceIncidentWizardPublishedModule>
	{
		/// <summary>
		/// This runs for every instance, including those made by GetNewList and
		/// NewPublishedModuleList, so each of them receives channel notifications.
		/// </summary>
		private OccurrenceIncidentWizardPublishedModuleList()
		{
			RegisterAndSubscribe();
		}
		
		public static OccurrenceIncidentWizardPublishedModuleList NewPublishedModuleList()
		{
			return new OccurrenceIncidentWizardPublishedModuleList();
		}
		
		/// <summary>
		/// A null condition is passed on to the criteria.
		/// </summary>
		public static OccurrenceIncidentWizardPublishedModuleList GetPublishedModuleList()
		{
			return GetPublishedModuleList(null);
		}
		
		public static OccurrenceIncidentWizardPublishedModuleList GetPublishedModuleList(Condition searchCondition)
		{
			BacchusRootListBase<OccurrenceIncidentWizardPublishedModuleList, 
			  OccurrenceIncidentWizardPublishedModule>.DefaultCriteria criteria = 
				new DefaultCriteria(searchCondition, typeof(OccurrenceIncidentWizardPublishedModuleList));
			
			return (OccurrenceIncidentWizardPublishedModuleList)(object)Bacchus.Core.Components.Session.Instance().GetList(criteria);
		}

		protected override OblaVo.QueryBuilder.FieldCollection GetSelectFields()
		{
			return OccurrenceIncidentWizardPublishedModule.GetSelectProperties();
		}
		
		protected override OccurrenceIncidentWizardPublishedModule PopulateObject(Csla.Data.SafeDataReader reader)
		{
			return OccurrenceIncidentWizardPublishedModule.GetPublishedModule(reader);
		}
		
		protected override OccurrenceIncidentWizardPublishedModuleList GetNewList()
		{
			return new OccurrenceIncidentWizardPublishedModuleList();
		}

		protected override string GetFetchContext()
		{
			return "OccurrenceIncidentWizardPublishedModule";
		}
		
		protected override void OnChannelNotification(OblaVo.Observer.IPublisher sender, string channelName, OblaVo.Observer.ObserverEventArgs e)
		{
			// For "Added", AddingNew is raised with the sent value before that value is appended.
			// The base handler runs for every notification name, "Added" included.
			if (e.Name.Equals("Added"))
			{
				OnAddingNew(new System.ComponentModel.AddingNewEventArgs(e.Value));
				this.Add(e.Value as OccurrenceIncidentWizardPublishedModule);
			}

			base.OnChannelNotification(sender, channelName, e);
		}
	}
}
