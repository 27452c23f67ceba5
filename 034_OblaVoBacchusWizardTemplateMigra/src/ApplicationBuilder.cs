using System.Net;
using Belikov.GenuineChannels;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.CommonTypes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.SessionExceptions;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  /// <summary>
  /// Creates the application itself, and stores any global information it needs.
  /// </summary>
  public class ApplicationBuilder
  {
    #region Local Variables
    
    static ApplicationBuilder mApplicationBuilder;

    DataPortalValidator dataPortalValidator;
    string mPortalServerBackupURL = string.Empty;
    string mPortalServerURL = string.Empty;
    string mServicedPortalServerURL = string.Empty;

    #endregion

    #region Construction
    private ApplicationBuilder()
    {
      // Clearing the default proxy makes web requests go directly to the portal address rather
      // than through any system-configured proxy.
      WebRequest.DefaultWebProxy = null;

      // Missing settings come back as null; RemoteConnectionRequired treats null and empty alike
      // as no remote server.
      mPortalServerURL = System.Configuration.ConfigurationManager.AppSettings["DataPortalServer"];
      mPortalServerBackupURL = System.Configuration.ConfigurationManager.AppSettings["DataPortalServerBackup"];
      mServicedPortalServerURL = System.Configuration.ConfigurationManager.AppSettings["TransactionalDataPortalServer"];

      BacchusPrincipal principal = new BacchusPrincipal();
      dataPortalValidator = new DataPortalValidator();
      // Only the primary server address is registered with the validator; the backup and
      // transactional addresses are read but not added here.
      dataPortalValidator.AddPortal(mPortalServerURL);
    }
    #endregion

    #region Common Instance
    /// <summary>
    /// Gets the Common Application Builder instance.
    /// </summary>
    public static ApplicationBuilder Instance
    {
      get
      {
        // The instance is created lazily with no locking, so the first access should happen on a
        // single thread.
        if(mApplicationBuilder == null)
        {
          mApplicationBuilder = new ApplicationBuilder();
        }

        return mApplicationBuilder;
      }
    }
    #endregion

    #region Remote Connection Checking/Validating
    /// <summary>
    /// Returns whether a remote connection is required, and therefore delayed initialisation is required.
    /// </summary>
    public  bool RemoteConnectionRequired
    {
      get { return mPortalServerURL != null && mPortalServerURL.Length > 0; }
    }


    /// <summary>
    /// Gets the <see cref="DataPortalValidator"/> which is
    /// checking the connection to the server.
    /// </summary>
    public DataPortalValidator DataPortalValidator
    {
      get { return dataPortalValidator; }
    }
    #endregion


    /// <summary>
    /// Disposes this object and frees up all associated resources.
    /// </summary>
    public void Dispose()
    {
      // Only drops the reference to the validator; nothing else is released.
      if (dataPortalValidator != null)
      {
        dataPortalValidator = null;
      }
    }
  }
}
