/*
 * Read-only reference item for the second incident user-defined field, mirroring the first field
 * type. It is filled from a reader row by the inherited Fetch, or copied from an editable
 * IncidentUserDefinedField2. It passes true to both the base constructor and GetSelectProperties,
 * and it offers the inherited full name as CalculatedPath.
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
	public class ROIncidentUserDefinedField2 : ReferenceItem
	{
		/// <summary>
		/// Same true flag as GetSelectProperties below; the two must agree.
		/// </summary>
		protected ROIncidentUserDefinedField2() : base(true) {}

		private ROIncidentUserDefinedField2(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentUserDefinedField2 fromItem) : base(fromItem){}
		private ROIncidentUserDefinedField2(ROIncidentUserDefinedField2 fromItem) : base(fromItem){}

		/// <summary>
		/// Simply hands back mFullName from the base; there is no separate calculation.
		/// </summary>
		public string CalculatedPath
		{
			get{return mFullName;}
		}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("IncidentUserDefinedField2", true);
		}

		internal static ROIncidentUserDefinedField2 GetROIncidentUserDefinedField2(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROIncidentUserDefinedField2 incidentUserDefinedField2 = new ROIncidentUserDefinedField2();
			incidentUserDefinedField2.Fetch(reader, textBased);
			return incidentUserDefinedField2;
		}

		/// <summary>
		/// Create a ROIncidentUserDefinedField2 from a IncidentUserDefinedField2.
		/// </summary>
		/// <param name="user2">IncidentUserDefinedField2</param>
		/// <returns></returns>
		internal static ROIncidentUserDefinedField2 NewROIncidentUserDefinedField2(OblaVo.Bacchus.BusinessObjects.Incidents.IncidentUserDefinedField2 user2)
		{
			return new ROIncidentUserDefinedField2(user2);
		}

		/// <summary>
		/// Has to match the table name given to GetSelectProperties, because the base reads it for
		/// this type.
		/// </summary>
		protected override string DBAlias
		{
			get{return "IncidentUserDefinedField2";}
		}
	}
}
