using System;

using OblaVo.Bacchus.BusinessObjects.Core;

using Csla;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.Security.Common;

using OblaVo.ActiveObjects;

using OblaVo.Filters.Conditions;


namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{

	/// <summary>
	/// Managed list of risk assessment default actions. Its instances subscribe to "DefaultAction"
	/// events so the client list can follow back-end changes.
	/// </summary>
	[Serializable()]
    [Subscribe("DefaultAction"), Register("___ALL_EVENTS___")]
	[ListAttribute("Risk Assessment Action", typeof(DefaultAction), ModuleKey.RiskAssessment, true)]
	public class DefaultActionsList : ManagedListBase<DefaultActionsList, DefaultAction>
	{
		//
		//  private subscribe & register the object in order to
		//  get events from the back end in the client
		//
		private DefaultActionsList()
		{
            RegisterAndSubscribe();
		}

		public static DefaultActionsList NewDefaultActionsList()
		{
			return new DefaultActionsList();
		}

		public static DefaultActionsList GetDefaultActionsList()
		{
            return GetDefaultActionsList( null );
		}

		/// <summary>
		/// A null condition fetches the list unfiltered; the session builds and returns the list.
		/// </summary>
		public static DefaultActionsList GetDefaultActionsList(Condition searchCondition)
		{
			return (DefaultActionsList)Bacchus.Core.Components.Session.Instance().GetList(
				new DefaultCriteria(searchCondition, typeof(DefaultActionsList)));
		}


		//
		//  Overriden AddNewItem Method
		//
		//
		public override DefaultAction AddNewItem()
		{
			return DefaultAction.NewDefaultAction();
		}
		#region " needed overridden  methods "



		//
		//  Still need to implement all the abstract methods from BaseList, 
		//  regardles of whether or not the BLL object is hierarchical.
		//
		protected override FieldCollection GetSelectFields()
		{
			return DefaultAction.GetSelectProperties();
		}

		//
		// The populateObject method is supplied to the base class in order
		// to deal with the situation where the setting of the child business object's properties
		// depends on knowledge of the business object's implementation
		//
		protected override DefaultAction PopulateObject(Csla.Data.SafeDataReader reader)
		{
			return DefaultAction.GetDefaultAction(reader);
		}

		protected override DefaultActionsList GetNewList()
		{
			return NewDefaultActionsList();
		}

		protected override string GetFetchContext()
		{
			return "DefaultAction";
		}

		/// <summary>
		/// Filters the same list type by the parent path, so children are fetched with the same
		/// select fields as a normal fetch.
		/// </summary>
		protected override System.Collections.Generic.IList<DefaultAction> DoFetchChildren(IReferenceItem parentItem)
		{
			return DefaultActionsList.GetDefaultActionsList(
				new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}

		protected override DefaultActionsList DoFetchChildren(int parentID)
		{
			// A parent ID of -1 selects the root items, those whose parent column is null, rather
			// than matching -1 literally.
			if(parentID == -1)
			{
				return DefaultActionsList.GetDefaultActionsList(
					new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			}
			else
			{
				return DefaultActionsList.GetDefaultActionsList(
					new SimpleCondition(GetParentIDPath(), "=", parentID));
			}
		}



		#endregion
	}
}
