/*
 * Editable work order number list item. NewWorkOrderNumber creates one with an ID from
 * Session2.NewID. GetWorkOrderNumber(int) fetches it through the Session2 instance by ID. The
 * internal reader overload fills a fresh instance from a row through the positional read. Both
 * constructors and GetSelectProperties pass true to the base, matching ROWorkOrderNumber.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.Session;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.Security.Common;
using System.Reflection;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class WorkOrderNumber : ManagedListItemBase
	{
		#region Constructors

		private WorkOrderNumber()
			: base(true)
		{
		}

		private WorkOrderNumber(int ID)
			: base(ID, true)
		{
		}
		
		#endregion

		#region Overrided Properties

		protected override SecurableObjectType ObjectType
		{
			get{ return SecurableObjectType.WorkOrderNumber;}
		}

		protected override ModuleKey Module
		{
			get{ return ModuleKey.Structure; }
		}

		#endregion

		#region Object Factory
		
		public static FieldCollection GetSelectProperties()
		{
			// True matches the flag both constructors give the base.
			return WorkOrderNumber.GetSelectProperties("WorkOrderNumber", true);
		}
		
		public static WorkOrderNumber NewWorkOrderNumber()
		{
			return new WorkOrderNumber(Session2.NewID);
		}
		
		public static WorkOrderNumber GetWorkOrderNumber(int ID)
		{
			// Returns null when the session result is not a WorkOrderNumber.
			return Session2.Instance().GetObject(
				new DefaultCriteria(ID, typeof(WorkOrderNumber)))
				as WorkOrderNumber;
		}
		
		internal static WorkOrderNumber GetWorkOrderNumber(CSLA.Data.SafeDataReader reader)
		{
			WorkOrderNumber workOrderNumber = new WorkOrderNumber();
			// The false flag chooses the non-text-based read, so the row should be selected using
			// the fields from GetSelectProperties.
			workOrderNumber.Fetch(reader, false);    //not text based
			return workOrderNumber;
		}
		#endregion
	}
}
