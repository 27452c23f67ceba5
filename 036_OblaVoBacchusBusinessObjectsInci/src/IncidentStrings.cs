using System.Text;
using System.Resources;
using System.Reflection;
namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	/// <summary>
	/// Gives access to the localized strings of the incident business objects.
	/// </summary>
	public class IncidentStrings
	{
    /// <summary>
    /// This returns null when no resource with that name exists for the current UI culture or its
    /// fallbacks.
    /// </summary>
    public static string GetResourceString(string name)
    {
      return rm.GetString(name);
    }
    /// <summary>
    /// The base name must match the embedded resource's full name in this assembly, or every lookup
    /// throws MissingManifestResourceException.
    /// </summary>
    public static ResourceManager rm = new ResourceManager("OblaVo.Bacchus.BusinessObjects.Incidents.IncidentBOStrings", Assembly.GetExecutingAssembly());
    public IncidentStrings()
    {
    }
	}
}
