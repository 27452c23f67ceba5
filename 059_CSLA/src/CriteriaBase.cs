using System;

namespace CSLA
{
  /// <summary>
  /// Base of the criteria handed to the data portal; it names the business type the portal
  /// creates before calling its DataPortal_XYZ method.
  /// </summary>
  [Serializable()]
  public abstract class CriteriaBase
  {
    public Type ObjectType;

    protected CriteriaBase(Type type)
    {
      ObjectType = type;
    }
  }
}
