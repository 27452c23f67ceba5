using System;
using System.Collections;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Threading;
using CSLA;
using Belikov.GenuineChannels;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.CommonTypes;
using System.ComponentModel;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.SessionExceptions;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  /// <summary>
  /// <see cref="DataPortalValidator"/> handles the testing of the connection to the server, and settings localUserOnly
  /// depending on whether or not the server is accessible.
  /// </summary>
  public class DataPortalValidator
  {
    #region Local Variables
    /// <summary>
    /// Holds a list of portals configured in the configuration file.
    /// </summary>
    ArrayList mConfiguredPortals = new ArrayList(1);

    /// <summary>
    /// Holds a value indicating whether or not the connection to the server is available.
    /// </summary>
    bool mConnectionAvailable;

    /// <summary>
    /// Holds a value indicating the number of retries a client will attempt to connect to the server, waiting
    /// <see cref="RetryInterval"/> between them.
    /// </summary>
    int mRetryAttempts = 3;

    /// <summary>
    /// Holds a value indicating the length of time (in milliseconds) an application will wait between retries.
    /// </summary>
    int mRetryInterval = 5000;

    /// <summary>
    /// Holds a value indicating whether we are performing a validation of the connection to the server.
    /// </summary>
    bool mPerformingValidation;

    /// <summary>
    /// Caches the core version which we received from the server.
    /// </summary>
    string mServerCoreVersion = string.Empty;

    /// <summary>
    /// Caches the version of server which we recieved from the server.
    /// </summary>
    string mServerVersion = string.Empty;
    #endregion

    #region Portal Version Checking

    /// <summary>
    /// Returns whether or not the server is abailable based on the result of 
    /// validating the connection.
    /// <see cref="FindValidPortal(OblaVo.Bacchus.CommonTypes.ApplicationVersionInfo)"/>.
    /// </summary>
    public bool ConnectionAvailable
    {
      // Synchronized on this instance, so the read waits while FindValidPortal holds the lock to
      // start a validation.
      [MethodImpl(MethodImplOptions.Synchronized)]
      get { return mConnectionAvailable; }
    }

    /// <summary>
    /// Gets or sets a value indicating the number of retries a client will have to connect to a 
    /// server before giving up.
    /// </summary>
    public int RetryAttempts
    {
      get { return mRetryAttempts; }
      set { mRetryAttempts = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating the length of time (ms) a client should wait
    /// between attempts to connect to a server.
    /// </summary>
    public int RetryInterval
    {
      get { return mRetryInterval; }
      set { mRetryInterval = value; }
    }

    /// <summary>
    /// Gets the core version which we received from the server.
    /// </summary>
    public string ServerCoreVersion
    {
      get { return this.mServerCoreVersion; }
    }

    /// <summary>
    /// Gets the server version which we received from the server.
    /// </summary>
    public string ServerVersion
    {
      get { return mServerVersion; }
    }

    /// <summary>
    /// Returns the default portal address which we will be connecting to.
    /// </summary>
    public string DefaultPortalAddress
    {
      get 
      {
        // Portals are kept in insertion order, so the first one added is the default.
        if (mConfiguredPortals.Count > 0)
          return mConfiguredPortals[0].ToString();
        return ""; 
      }
    }

    /// <summary>
    /// Starts validation on a thread-pool thread and returns at once; the result arrives through
    /// PortalValidationComplete. A call made while a validation is running is ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void FindValidPortal(ApplicationVersionInfo versionInfo)
    {
      if (mPerformingValidation == false)
      {
        mPerformingValidation = true;

        DoWorkEventArgs ed = new DoWorkEventArgs(versionInfo);
        DoWorkEventHandler wd = new DoWorkEventHandler(ValidatePortals);
        // The event args are passed as the async state so the callback can read the Result that
        // ValidatePortals set on them.
        wd.BeginInvoke(this, ed, new AsyncCallback(ValidationCompleteCallback), ed);
      }
    }

    private void ValidatePortals(object sender, DoWorkEventArgs args)
    {
      bool connectionAvailable = false;
      ApplicationVersionInfo appVersionInfo = args.Argument as ApplicationVersionInfo;

      if (mConfiguredPortals.Count > 0)
      {
        int portalCount = 0;

        lock (mConfiguredPortals.SyncRoot)
        {
          // Tries portals in order until one validates; the counter is what moves the loop to the
          // next address.
          while (!connectionAvailable && portalCount < mConfiguredPortals.Count)
          {
            try
            {
              connectionAvailable = ValidatePortal(sender, new ValidatePortalEventArgs((string)mConfiguredPortals[portalCount], appVersionInfo));
            }
            catch (ApplicationConnectionException)
            {
              // A portal that does not answer passes on to the next address; the last one's
              // connection error ends the search.
              if (portalCount == mConfiguredPortals.Count - 1)
                throw;
            }
            portalCount++;
          }
        }
      }
      else
      {
        // With no configured portals the check is skipped and the connection is reported as
        // available.
        connectionAvailable = ValidatePortal(sender, new ValidatePortalEventArgs(null, appVersionInfo));
      }

      args.Result = connectionAvailable;
    }

    /// <summary>
    /// Throws a generic exception indicating that the client version and the server version do
    /// not match.
    /// </summary>
    private void ThrowVersionMismatchException(DataPortalCheck checkResult, Exception innerException)
    {
      throw new ApplicationVersionMismatchException(CommonStrings.GetResourceString("SServerNotCompatable"), checkResult.ClientInfo.CoreVersion, checkResult.ServerCoreVersion, innerException);
    }

    /// <summary>
    /// Returns whether or not the specified client version agrees with the
    /// server version.
    /// </summary>
    private bool ValidatePortal(object sender, ValidatePortalEventArgs args)
    {
      // With RetryAttempts of 3 the check runs up to four times, sleeping RetryInterval between
      // tries, before the connection error is thrown.
      int retry = RetryAttempts;

      // A null address means no remote portal, which counts as valid without contacting a server.
      if (args.PortalAddress == null)
      {
        return true;
      }

      // Sets the shared portal URL that the data portal check below connects to.
      GenuineDataPortal.PortalServerURL = args.PortalAddress;

      DataPortalCheck result = null;

      while (true)
      {
        try
        {
          result = DataPortalCheck.PerformDataPortalCheck(new ClientInfo(ClientType.Smart, args.VersionInfo.ClientCoreVersion));
          bool isValid = result.Valid;

          // cache our versions
          mServerCoreVersion = result.ServerCoreVersion;
          mServerVersion = result.ServerVersion;

          // check to see if the operation was valid and if it was not then
          // we need to construct an exception to indicate that we cannot proceed
          if (!result.Valid)
          {
            // A version mismatch is reported as an exception, so this method returns true whenever
            // it returns normally.
            ThrowVersionMismatchException(result, null);
          }

          return isValid;
        }
        catch (SerializationException ex)
        {
          // A deserialisation failure is treated as an incompatible server; result may still be
          // null here if the check itself failed to deserialise.
          if (result == null)
          {
            throw new ApplicationVersionMismatchException(CommonStrings.GetResourceString("SServerNotCompatable"), args.VersionInfo.ClientCoreVersion, string.Empty, ex);
          }
          ThrowVersionMismatchException(result, ex);
        } 
        
        catch (Belikov.GenuineChannels.OperationException ex)
        {
          // If we have a remaining retry, simply swallow the exception, otherwise throw
          if (retry != 0)
          {
          }
          else
          {
            // Thrown once the retries are used up; it ends validation and surfaces through
            // EndInvoke as the completed event's Error.
            throw new ApplicationConnectionException(String.Format("The server did not respond at address: {0}\n\n{1}", GenuineDataPortal.PortalServerURL, ex.OperationErrorMessage.UserFriendlyMessage), ex);
          }
        }
        retry--;
        Thread.Sleep(RetryInterval);
      }
    }

    /// <summary>
    /// Holds a neat little class which holds the event arguments for the portal validation.
    /// </summary>
    public class ValidatePortalEventArgs
    {
      private string mPortalAddress;
      private ApplicationVersionInfo mVersionInfo;

      public ValidatePortalEventArgs(string portalAddress, ApplicationVersionInfo versionInfo)
      {
        this.mPortalAddress = portalAddress;
        this.mVersionInfo = versionInfo;
      }

      public string PortalAddress
      {
        get { return mPortalAddress; }
      }

      public ApplicationVersionInfo VersionInfo
      {
        get { return mVersionInfo; }
      }
    }

    /// <summary>
    /// Method used to throw the completed synchronisation event.
    /// </summary>
    private void ValidationCompleteCallback(IAsyncResult asyncResult)
    {
      // Cleared before the event is raised, so a handler may start a new validation.
      mPerformingValidation = false;

      // Create Delegates
      DoWorkEventHandler d = (DoWorkEventHandler)((System.Runtime.Remoting.Messaging.AsyncResult)asyncResult).AsyncDelegate;
      DoWorkEventArgs ea = (DoWorkEventArgs)asyncResult.AsyncState;

      object result = null;
      Exception error = null;

      // Wrap the error when calling EndInvoke as it may cause exceptions 
      // if any are thrown during the threaded execution
      try
      {
        // EndInvoke rethrows any exception from ValidatePortals, which is then passed on as the
        // event's Error.
        d.EndInvoke(asyncResult);
        result = ea.Result;
      }
      catch (Exception ex)
      {
        error = ex;
      }

      RunWorkerCompletedEventArgs args = new RunWorkerCompletedEventArgs(result, error, ea.Cancel);

      OnPortalValidationComplete(args);
    }

    public bool IsPolling()
    {
      return (mPerformingValidation == true);
    }

    #endregion

    #region Portal Address Adding

    /// <summary>
    /// Adds a portal address.
    /// </summary>
    /// <param name="portalURL"></param>
    public void AddPortal(string portalURL)
    {
      if (portalURL != null)
      {
        // Adding a URL already present is ignored, so each address appears once.
        lock (mConfiguredPortals)
        {
          if (!mConfiguredPortals.Contains(portalURL))
          {
            mConfiguredPortals.Add(portalURL);
          }
        }
      }
    }
    #endregion

    #region Event Handling

    public event RunWorkerCompletedEventHandler PortalValidationComplete;

    private void OnPortalValidationComplete(RunWorkerCompletedEventArgs e)
    {
      // On error the previous ConnectionAvailable value is kept.
      if (e.Error == null)
      {
        mConnectionAvailable = (bool)e.Result;
      }

      EventUtils.BroadcastEvent(PortalValidationComplete, this, e);
    }

    #endregion
  }
}
