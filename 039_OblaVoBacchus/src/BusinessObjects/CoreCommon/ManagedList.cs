using System;
using Csla.Core;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
  /// <summary>
  /// Handles notification that the admin register of managed list descriptors was updated.
  /// </summary>
  public delegate void AdminRegisterUpdatedHandler(Object sender, AdminRegisterEventArgs args);

  /// <summary>
  /// The type of the admin register update.
  /// </summary>
  public enum AdminRegisterUpdateType { 
    /// <summary>
    /// Indicates an add update
    /// </summary>
    Add, 
    /// <summary>
    /// Indicates an update
    /// </summary>
    Update,
    /// <summary>
    /// Indicates a delete
    /// </summary>
    Delete
  }
}
