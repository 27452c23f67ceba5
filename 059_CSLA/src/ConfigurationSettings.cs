using System.Collections.Specialized;

namespace CSLA
{
  /// <summary>
  /// The application's settings (appSettings of its .config file).
  /// </summary>
  public class ConfigurationSettings
  {
    private ConfigurationSettings()
    {
    }

    public static NameValueCollection AppSettings
    {
      get { return System.Configuration.ConfigurationManager.AppSettings; }
    }
  }
}
