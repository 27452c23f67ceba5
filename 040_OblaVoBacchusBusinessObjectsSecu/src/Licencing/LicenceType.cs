using System;

namespace OblaVo.Bacchus.BusinessObjects.Security.Licencing
{
  /// <summary>
  /// The Flavour of the licence
  /// </summary>
  [Serializable]
  public enum LicenceType
  {
    /// <summary>
    /// Primary is zero, so an unset LicenceType reads as Primary.
    /// </summary>
    Primary,
    Secondary
  }
}
