/*
 * Editable severity list item. NewSeverity creates one with an ID from Session2.NewID.
 * GetSeverity(int) fetches it through the Session2 instance. The internal reader overload, used by
 * SeveritiesList.PopulateObject, fills a fresh instance from a row. Unlike RootCause and
 * WorkOrderNumber, it passes false to its base and to GetSelectProperties.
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
	public class Severity : ManagedListItemBase
	{
		#region Constructors

		/// <summary>
		/// False here matches the flag used in GetSelectProperties and by ROSeverity.
		/// </summary>
		private Severity()
			: base(false)
		{
		}

		private Severity(int ID)
			: base(ID, false)
		{
		}
		
		#endregion

		#region Overrided Properties

		protected override SecurableObjectType ObjectType
		{
			get{ return SecurableObjectType.Severity;}
		}

		protected override ModuleKey Module
		{
			get{ return ModuleKey.Structure; }
		}

		#endregion

		#region Object Factory
		
		public static FieldCollection GetSelectProperties()
		{
			return Severity.GetSelectProperties("Severity", false);
		}
		
		public static Severity NewSeverity()
		{
			return new Severity(Session2.NewID);
		}
		
		public static Severity GetSeverity(int id)
		{
			// Yields null when the session returns an object that is not a Severity.
			return Session2.Instance().GetObject(
				new DefaultCriteria(id, typeof(Severity)))
				as Severity;
		}
		
		internal static Severity GetSeverity(CSLA.Data.SafeDataReader reader)
		{
			Severity severity = new Severity();
			// The false flag picks the non-text-based read, so the row should come from a query
			// built on GetSelectProperties.
			severity.Fetch(reader, false);    //not text based
			return severity;
		}
		#endregion
	}
}
