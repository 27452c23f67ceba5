using System;

namespace CSLA
{
  /// <summary>
  /// An object a save changed besides the saved one, listed in BusinessBase.UpdatedList so the
  /// client cache refreshes it. Type, or else TypeName, names its class; ID is its key.
  /// </summary>
  [Serializable()]
  public struct UpdatedObject
  {
    public Type Type;
    public string TypeName;
    public int ID;
  }
}
