using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
  /// <summary>
  /// Contains static methods for extracting database and server names from a database connection string.
  /// </summary>
  public class DatabaseUtils
  {
    /// <summary>
    /// A private constructor blocks instances, so the class acts only as a holder for its static
    /// helpers.
    /// </summary>
    private DatabaseUtils() { }

    /// <summary>
    /// Extracts the database name from the connection string passed in.
    /// </summary>
    /// <param name="connectionString">The database connection string.</param>
    /// <returns>Returns the database name in the connection string.</returns>
    public static string GetDatabaseName(string connectionString)
    {
      // The key is matched with its trailing "=" included, so "initial catalog=" only finds that
      // exact spelling and not the "Database=" alias.
      return OblaVo.Bacchus.BusinessObjects.CommonTypes.ConnectionStringUtils.GetValueFromConnectionString(
        connectionString, "initial catalog=");
    }

    /// <summary>
    /// Gets the name of the database server specified in the connection string.
    /// </summary>
    /// <param name="connectionString">The database connection string.</param>
    /// <returns>Returns the database server name in the connection string.</returns>
    public static string GetDatabaseServer(string connectionString)
    {
      // Only the "data source=" spelling is looked for, so a string naming the server as "Server="
      // gives whatever the shared helper returns when the key is absent.
      return OblaVo.Bacchus.BusinessObjects.CommonTypes.ConnectionStringUtils.GetValueFromConnectionString(
        connectionString, "data source=");
    }

    /// <summary>
    /// Gets the user name value from the connection string.
    /// </summary>
    /// <param name="connectionString">The database connection string.</param>
    /// <returns>Returns the user name value in the connection string.</returns>
    public static string GetDatabaseUserName(string connectionString)
    {
      // The key is "user=", not "user id=", so a connection string written with "User ID=" will
      // not match it.
      return OblaVo.Bacchus.BusinessObjects.CommonTypes.ConnectionStringUtils.GetValueFromConnectionString(
        connectionString, "user=");
    }

    /// <summary>
    /// Gets the password from the connection string.
    /// </summary>
    /// <param name="connectionString">The database connection string.</param>
    /// <returns>Returns the password value in the connection string.</returns>
    public static string GetDatabasePassword(string connectionString)
    {
      // The password comes back as plain text, so callers decide where the returned value may go.
      return OblaVo.Bacchus.BusinessObjects.CommonTypes.ConnectionStringUtils.GetValueFromConnectionString(
        connectionString, "password=");
    }

  }
}
