/*
 * Read-only root cause reference item that RootCauseLookupList fills from reader rows and from
 * updated RootCause objects. It passes true to both the base constructor and GetSelectProperties,
 * and it exposes the inherited full name as CalculatedPath.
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
	public class RORootCause : ReferenceItem
	{
		/// <summary>
		/// True here matches the true in GetSelectProperties.
		/// </summary>
		protected RORootCause() : base(true) {}

		private RORootCause(RORootCause fromItem) : base(fromItem){}
		private RORootCause(OblaVo.Bacchus.BusinessObjects.Incidents.RootCause fromItem) : base(fromItem){}

		/// <summary>
		/// Just the inherited mFullName; no computation happens here.
		/// </summary>
		public string CalculatedPath
		{
			get{return mFullName;}
		}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("RootCause", true);
		}

		internal static RORootCause GetRORootCause(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			RORootCause rootCause = new RORootCause();
			rootCause.Fetch(reader, textBased);
			return rootCause;
		}

		/// <summary>
		/// Create a RORootCause from a RootCause.
		/// </summary>
		/// <param name="rootCause">RootCause</param>
		/// <returns></returns>
		internal static RORootCause NewRORootCause(OblaVo.Bacchus.BusinessObjects.Incidents.RootCause rootCause)
		{
			return new RORootCause(rootCause);
		}

		/// <summary>
		/// Must match the RootCause table name used in GetSelectProperties.
		/// </summary>
		protected override string DBAlias
		{
			get{return "RootCause";}
		}
	}
}
