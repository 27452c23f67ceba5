using System;

using OblaVo.Bacchus.BusinessObjects.Core;

using Csla;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.QueryBuilder;

using OblaVo.ActiveObjects;

using OblaVo.Filters.Conditions;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{

	/// <summary>
	/// Read-only lookup list of default actions, gated by the view-default-action command and
	/// flagged as non-hierarchical.
	/// </summary>
	[Serializable()]
	[Subscribe("DefaultAction"), Register("___ALL_EVENTS___")]
	[ReferenceListAttribute(typeof(DefaultAction), SecurableCommandID.RiskAssessmentViewDefaultAction , FieldDataSubType.Occurrences_DefaultAction)]
	public class DefaultActionsLookupList : BacchusLookupListBase<DefaultActionsLookupList, RODefaultAction, DefaultAction>
	{
		//
		//  private subscribe & register the object in order to
		//  get events from the back end in the client
		//
		private DefaultActionsLookupList()
		{
            RegisterAndSubscribe();
		}

		public static DefaultActionsLookupList NewDefaultActionsLookupList()
		{
			return new DefaultActionsLookupList();
		}

		public static DefaultActionsLookupList GetDefaultActionsLookupList()
		{
			return (DefaultActionsLookupList)Bacchus.Core.Components.Session.Instance().GetList(
				new DefaultCriteria(typeof(DefaultActionsLookupList)));
		}
		/// <summary>
		/// Uses DynamicCriteria rather than DefaultCriteria, so a filtered fetch may take a
		/// different path through the session than the unfiltered one.
		/// </summary>
		public static DefaultActionsLookupList GetDefaultActionsLookupList(Condition condition)
		{
            return (DefaultActionsLookupList)Bacchus.Core.Components.Session.Instance().GetList(
                new DynamicCriteria(condition, typeof(DefaultActionsLookupList)));
		}

		public override bool IsHierarchical
		{
			get{return false;}
		}

		#region " needed overridden methods "


		//
		//  Still need to implement all the abstract methods from BaseList, 
		//  regardles of whether or not the BLL object is hierarchical.
		//
		protected override FieldCollection GetSelectFields()
		{
            return RODefaultAction.GetSelectProperties();
		}

		//
		// The populateObject method is supplied to the base class in order
		// to deal with the situation where the setting of the child BLL object properties
		// depends on knowledge of the BLL object's implementation
		protected override RODefaultAction PopulateROObject(Csla.Data.SafeDataReader reader, bool textBased)
		{
			return RODefaultAction.GetRODefaultAction(reader, textBased);
		}

		protected override string FetchContext
		{
			get	{ return "DefaultAction"; }
		}

		protected override string FetchSprocName
		{
			get	{ return "SelectDefaultActions"; }
		}

        /// <summary>
        /// Turns a quick-added editable action into its read-only row so it can appear in this list
        /// without a refetch.
        /// </summary>
        protected override RODefaultAction NewROFromRootObject(DefaultAction quickAddedObject)
        {
            return RODefaultAction.NewRODefaultAction(quickAddedObject);
        }

		#endregion
	}
}
