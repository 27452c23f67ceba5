/*
 * Carries the outcome of a portal check and the address it concerns, both fixed at construction
 * and read-only afterwards.
 */
using System;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  public class PortalValidationEventArgs : EventArgs
  {
    #region Property Variables
    /// <summary>
    /// Set only in the constructor; neither field has a setter.
    /// </summary>
    private bool mSuccess;
    private string mPortalURL;
    #endregion

    #region Construction
    public PortalValidationEventArgs(bool success, string portalURL)
      : base()
    {
      mSuccess = success;
      mPortalURL = portalURL;
    }
    #endregion

    #region Properties

    public bool Success { get { return mSuccess; } }
    public string PortalUrl { get { return mPortalURL; } }

    #endregion

  }
}
