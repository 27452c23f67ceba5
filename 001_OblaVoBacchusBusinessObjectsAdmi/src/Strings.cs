using System.Resources;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// User readable texts of the administration objects, from Strings.resx.
	/// </summary>
	internal class Strings
	{
		private static readonly ResourceManager rm = new ResourceManager("OblaVo.Bacchus.BusinessObjects.Administration.Strings",
			typeof(Strings).Assembly);

		internal static string SGroupNameNotUnique
		{
			get { return rm.GetString("SGroupNameNotUnique"); }
		}
	}
}
