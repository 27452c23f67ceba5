using System.Configuration;

namespace CSLA
{
  /// <summary>
  /// Help class for checking if the settings says
  /// that the code will be running on server or on client.
  /// This is the backing class for the <see cref="CSLA.CodeRunning"/> class.
  /// </summary>
  internal class CodeLocations
  {
    private CodeLocations()
    { /* private contructor used to create a class that cannot be instantiated*/ }

    private const string Client = "Client";
    private const string Location = "Location";

    internal static bool OnClient
    {
      get
      {
        // This is an exact, case-sensitive match. A missing Location key, or any other value,
        // counts as the server.
        if (ConfigurationSettings.AppSettings[Location] == Client)
          return true;

        return false;
      }
    }
  }
}
