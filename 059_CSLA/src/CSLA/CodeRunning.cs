namespace CSLA
{
	/// <summary>
	/// Provides Status for running code when 
  /// - Running on the client presentation layer
  /// - Running on the server application server
  /// </summary>
  /// 
	/// <example><code>
  /// if (CodeRunning.OnClient()) 
  /// {
  ///   // Running Client Logic
  /// } 
  /// else 
  /// {
  ///   ... Running Server Logic
  /// }
  /// </code></example>
  /// 
  /// <remarks>
  /// The code running status must be set before the application domain is first used.
  /// This is normally done in a configuration setting. 
  /// </remarks>
  /// 
  /// <example>
  /// To set the code location on the client, the following code
  /// can be set in the appdomain configuration entry for the
  /// Client WinForms application:
  /// 
  /// <code><appsettings><add key="Location" value="Client"/> </appsettings> </code>
  /// </example>
	public class CodeRunning
	{
    /// <summary>
    /// Returns a bool indicating if the code are running on the client.
    /// </summary>
    public static bool OnClient()
    {
      // Delegates to the Location app setting; only the exact value Client means client.
      return CodeLocations.OnClient;
    }

    /// <summary>
    /// Returns a bool indicating if the code are running on the server.
    /// </summary>
    public static bool OnServer()
    {
      // This is the exact negation of OnClient, so an absent or misspelled setting makes code
      // behave as the server.
      return !CodeLocations.OnClient;
    }
  }
}
