namespace CSLA
{
  /// <summary>
  /// The data portal as the client calls it over the remoting channel to PortalServerURL.
  /// Stand-in for that channel: the calls run on the server-side portal (DataPortal) in this
  /// process.
  /// </summary>
  public class GenuineDataPortal
  {
    private static string mPortalServerURL = ConfigurationSettings.AppSettings["DataPortalServer"];

    private GenuineDataPortal()
    {
    }

    /// <summary>
    /// The data portal server's address (setting DataPortalServer unless set here).
    /// </summary>
    public static string PortalServerURL
    {
      get { return mPortalServerURL; }
      set { mPortalServerURL = value; }
    }

    public static object Create(object criteria)
    {
      return DataPortal.Create(criteria);
    }

    public static object Fetch(object criteria)
    {
      return DataPortal.Fetch(criteria);
    }

    public static object Update(object obj)
    {
      return DataPortal.Update(obj);
    }

    public static void Delete(object criteria)
    {
      DataPortal.Delete(criteria);
    }
  }
}
