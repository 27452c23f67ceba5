/*
 * Provides a read-only lookup list of job roles made up of ROJobRole items. The static getters
 * build a criteria object, default or condition-based, and pass it to the session's GetList. The
 * protected overrides give the base collection the select fields, stored procedure name, fetch
 * context and row factory for job roles. They also turn a quick-added JobRole into a list item.
 */
using System;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using CSLA;
using CSLA.Data;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable()]
	public class JobRoleLookupList : BacchusLookupCollectionBase
	{
		#region Constructors And Factory Methods

		/// <summary>
		/// The constructor is private, so instances come only from the static factory methods.
		/// </summary>
		private JobRoleLookupList() {}

		public ROJobRole this[int index]
		{
			get 
			{ 
				// The as cast returns null for an entry that is not an ROJobRole, rather than
				// throwing.
				return List[index] as ROJobRole; 
			}
		}

		public static JobRoleLookupList NewJobRoleLookupList()
		{
			return new JobRoleLookupList();
		}

		public static JobRoleLookupList GetJobRoleLookupList()
		{
			// The as cast means a result of any other type comes back as null.
			return Session2.Instance().GetList(new DefaultCriteria(typeof(JobRoleLookupList))) as JobRoleLookupList;
		}


		public static JobRoleLookupList GetJobRoleLookupList(Condition searchCondition)
		{
			// Same as the parameterless overload, but the condition is wrapped in DynamicCriteria
			// to narrow the rows.
			return Session2.Instance().GetList(new DynamicCriteria(searchCondition, typeof(JobRoleLookupList))) as JobRoleLookupList;
		}


		#endregion

		#region Shadowed Functions
        
		protected override FieldCollection GetSelectFields()
		{
		    return ROJobRole.GetSelectProperties();
		}
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
		    return ROJobRole.GetROJobRole(reader, textBased);
		}

		protected override string FetchContext
		{
			get 
			{
				return "JobRole";
			}
		}

		protected override string FetchSprocName
		{
			get 
			{
				return "SelectJobRoles";
			}
		}
		protected override OblaVo.Bacchus.BusinessObjects.Common.IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
		{
			// Only a JobRole is converted; any other object, or null, gives null.
			if (quickAddedObject is JobRole)
		    {
		        return ROJobRole.NewROJobRole(quickAddedObject as JobRole);
		    }
		 
		    return null;
		}

		#endregion


	}
}
