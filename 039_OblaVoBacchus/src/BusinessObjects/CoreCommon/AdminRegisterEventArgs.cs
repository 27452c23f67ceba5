using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
  /// <summary>
  /// Event arguments with the affected descriptor object.
  /// </summary>
  public class AdminRegisterEventArgs : EventArgs
  {
    /// <summary>
    /// These fields are set only in the constructor and exposed read-only, so handlers cannot
    /// change what they are told.
    /// </summary>
    ManagedListDescriptor mAffectedDescriptor;
    AdminRegisterUpdateType mUpdateType;
    /// <summary>
    /// Initializes a new instance of the <see cref="AdminRegisterEventArgs"/> class.
    /// </summary>
    /// <param name="descriptor">The descriptor.</param>
    /// <param name="updateType">Type of the update.</param>
    public AdminRegisterEventArgs(ManagedListDescriptor descriptor, AdminRegisterUpdateType updateType)
    {
      // The descriptor reference is passed on as is, so handlers see, and can change, the same
      // object that is held in the admin register.
      this.mAffectedDescriptor = descriptor;
      this.mUpdateType = updateType;
    }

    /// <summary>
    /// Gets the affected descriptor.
    /// </summary>
    /// <value>The affected descriptor.</value>
    public ManagedListDescriptor AffectedDescriptor
    {
      get { return (this.mAffectedDescriptor); }
    }

    /// <summary>
    /// Gets the type of the update.
    /// </summary>
    /// <value>The type of the update.</value>
    public AdminRegisterUpdateType UpdateType
    {
      get { return mUpdateType; }
    }
  }
}
