/*
 * Read-only reference item for the first incident user-defined field. It is created from a reader
 * row through the inherited Fetch, or from an editable IncidentUserDefinedField1. Unlike the
 * status and severity items, it passes true both to the base constructor and to
 * GetSelectProperties. It also exposes the inherited full name as CalculatedPath.
 */
using System;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.CSLAUtils;
using OblaVo.CSLAUtils.TypeFactory;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable]
	public class ROIncidentUserDefinedField1 : ReferenceItem
	{
		/// <summary>
		/// The true passed here matches the true given to GetSelectProperties; change both
		/// together.
		/// </summary>
		protected ROIncidentUserDefinedField1() : base(true) {}

		private ROIncidentUserDefinedField1(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentUserDefinedField1 fromItem) : base(fromItem){}
		private ROIncidentUserDefinedField1(ROIncidentUserDefinedField1 fromItem) : base(fromItem){}

		/// <summary>
		/// Returns the inherited mFullName field as it is; no path is computed here.
		/// </summary>
		public string CalculatedPath
		{
			get{return mFullName;}
		}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("IncidentUserDefinedField1", true);
		}

		internal static ROIncidentUserDefinedField1 GetROIncidentUserDefinedField1(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROIncidentUserDefinedField1 incidentUserDefinedField1 = new ROIncidentUserDefinedField1();
			incidentUserDefinedField1.Fetch(reader, textBased);
			return incidentUserDefinedField1;
		}

		/// <summary>
		/// Create a ROIncidentUserDefinedField1 from a IncidentUserDefinedField1.
		/// </summary>
		/// <param name="user1">IncidentUserDefinedField1</param>
		/// <returns></returns>
		internal static ROIncidentUserDefinedField1 NewROIncidentUserDefinedField1(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentUserDefinedField1 user1)
		{
			return new ROIncidentUserDefinedField1(user1);
		}

		/// <summary>
		/// Must equal the table name passed to GetSelectProperties so that the base class and the
		/// field list agree.
		/// </summary>
		protected override string DBAlias
		{
			get{return "IncidentUserDefinedField1";}
		}
	}
}
