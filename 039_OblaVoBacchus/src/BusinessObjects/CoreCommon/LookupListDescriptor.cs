using System;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.CoreCommon
{
  /// <summary>
  /// Describes a lookup list type that is registered with the LookupListFactory object.
  /// </summary>
  public class LookupListDescriptor
  {
    /// <summary>
    /// Type of lookup list.
    /// </summary>
    private Type mListType;

    /// <summary>
    /// The securable command id
    /// </summary>
    private SecurableCommandID mSecurableCommandID;

    /// <summary>
    /// Type of the lookup list data
    /// </summary>
    private FieldDataSubType mListDataType;

    /// <summary>
    /// Initializes a new instance of the <see cref="LookupListDescriptor" /> class.
    /// </summary>
    /// <param name="listType">Type of the list.</param>
    /// <param name="securableCommandID">The securable command ID.</param>
    /// <param name="listDataType">Type of the list data.</param>
    public LookupListDescriptor(Type listType, SecurableCommandID securableCommandID, FieldDataSubType listDataType)
    {
      // All three values are set once here and exposed only through getters, so a descriptor never
      // changes after registration.
      this.mListType = listType;
      this.mSecurableCommandID = securableCommandID;
      this.mListDataType = listDataType;
    }

    /// <summary>
    /// Gets the type of the list.
    /// </summary>
    /// <value>The type of the list.</value>
    public Type ListType
    {
      get
      {
        return (mListType);
      }
    }

    /// <summary>
    /// Gets the securable command ID.
    /// </summary>
    /// <value>The securable command ID.</value>
    public SecurableCommandID SecurableCommandID
    {
      get
      {
        return (mSecurableCommandID);
      }
    }

    /// <summary>
    /// Gets the type of the list data.
    /// </summary>
    /// <value>The type of the list data.</value>
    public FieldDataSubType ListDataType
    {
      get
      {
        return (mListDataType);
      }
    }
  }
}
