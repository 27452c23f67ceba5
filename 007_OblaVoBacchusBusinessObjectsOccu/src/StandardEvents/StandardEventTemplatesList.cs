/*
 * Root list of standard event templates, fetched through the shared Session by criteria naming
 * this type and an optional filter condition, or delivered in pages through a callback. Its rows
 * use the same select fields as the editable template. It stays current by subscribing to the
 * StandardEventTemplate channel: an Added notification appends the template when the list does not
 * already hold it.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Filters.Conditions;
using OblaVo.Observer;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.StandardEvents
{
	[Serializable()]
	[ActiveObjects.RegisterAttribute("___ALL_EVENTS___"),SubscribeAttribute("StandardEventTemplate")]
	public class StandardEventTemplatesList : BacchusRootListBase<StandardEventTemplatesList, StandardEventTemplate>
	{
		

		#region Factory Methods
		
		public static StandardEventTemplatesList GetStandardEventTemplatesList() {
			return GetStandardEventTemplatesList(null);
		}

		public static StandardEventTemplatesList GetStandardEventTemplatesList(Condition searchCondition) {
			return (StandardEventTemplatesList)Session.Instance().GetList(new DefaultCriteria(searchCondition, typeof(StandardEventTemplatesList)));
		}
		
		public static StandardEventTemplatesList NewStandardEventTemplatesList()	{
    	    return new StandardEventTemplatesList();
		}
		
		/// <summary>
		/// Results come through listPaged instead of a return value, and state is passed along
		/// unchanged for the callback's use.
		/// </summary>
		public static void PageStandardEventTemplatesList(Condition condition, ListPagedCallback listPaged, object state)
		{
			Session.Instance().PageList(new DefaultCriteria(condition, typeof(StandardEventTemplatesList)), listPaged, state);
		}
		
		private StandardEventTemplatesList() {
			RegisterAndSubscribe();
		}
		#endregion
		
		#region Data Access
		
		/// <summary>
		/// The fetch context is the same name as the channel in SubscribeAttribute.
		/// </summary>
		protected override string GetFetchContext() {
			return "StandardEventTemplate";
		}	
		
		protected override StandardEventTemplatesList GetNewList()	{
			return NewStandardEventTemplatesList();
		}
		#endregion
		
		#region ReadOnly List Template Methods
		
		/// <summary>
		/// Uses the editable template's own select fields, so each row has what
		/// StandardEventTemplate.GetStandardEventTemplate reads.
		/// </summary>
		protected override FieldCollection GetSelectFields() {
			return StandardEventTemplateBase<StandardEventTemplate>.GetSelectProperties();
		}

		
		protected override StandardEventTemplate PopulateObject(SafeDataReader reader)
		{
			return StandardEventTemplate.GetStandardEventTemplate(reader);
		}

		protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
		{
            // The && stops before the cast for any other notification name, so only Added values
            // must be templates; the base handler then runs for every notification, Added
            // included.
            if (e.Name.Equals("Added") && !base.Contains((StandardEventTemplate)e.Value))
            {
                //if the new "added" object is not already in the list
                Add((StandardEventTemplate)e.Value);
            }

			base.OnChannelNotification(sender, channelName, e);
		}


		#endregion
	}
}
