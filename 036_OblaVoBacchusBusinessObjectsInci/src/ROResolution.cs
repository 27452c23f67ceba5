/*
 * Read-only resolution reference item. It is created either from a reader row via the inherited
 * Fetch or from an editable Resolution. It passes true to the base constructor and to
 * GetSelectProperties, and it surfaces the inherited full name as CalculatedPath.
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
	public class ROResolution : ReferenceItem
	{
		/// <summary>
		/// The true flag mirrors the one passed in GetSelectProperties.
		/// </summary>
		protected ROResolution() : base(true) {}

		private ROResolution(ROResolution fromItem) : base(fromItem){}
		private ROResolution(OblaVo.Bacchus.BusinessObjects.Incidents.Resolution fromItem) : base(fromItem){}

		/// <summary>
		/// Returns the base class's mFullName unchanged.
		/// </summary>
		public string CalculatedPath
		{
			get{return mFullName;}
		}

		public static FieldCollection GetSelectProperties()
		{
			return GetSelectProperties("Resolution", true);
		}

		internal static ROResolution GetROResolution(CSLA.Data.SafeDataReader reader, bool textBased)
		{
			ROResolution resolution = new ROResolution();
			resolution.Fetch(reader, textBased);
			return resolution;
		}

		/// <summary>
		/// Create a ROResolution from a Resolution.
		/// </summary>
		/// <param name="resolution">Resolution</param>
		/// <returns></returns>
		internal static ROResolution NewROResolution(OblaVo.Bacchus.BusinessObjects.Incidents.Resolution resolution)
		{
			return new ROResolution(resolution);
		}

		/// <summary>
		/// Equals the table name given to GetSelectProperties; keep them identical.
		/// </summary>
		protected override string DBAlias
		{
			get{return "Resolution";}
		}
	}
}
