using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.CommonTypes
{
	/// <summary>
	/// Module IDs as stored in the database, which number modules as ModuleKey does; Dister and
	/// Funder, which ModuleKey lacks, are numbered after its last module.
	/// </summary>
	public enum ModuleID
	{
		Incidents = ModuleKey.Incidents,
		Dister = ModuleKey.Dashboards + 1,
		Funder = ModuleKey.Dashboards + 2
	}
}
