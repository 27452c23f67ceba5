/*
 * Read-only base item that adds name, description and visibility to the inherited ID. It exposes
 * them through get-only accessors and fills them in a Fetch that subclasses may override. Before
 * any fetch, the fields hold empty strings and false.
 */
using System;

using CSLA;
using CSLA.Data;
using System.Data;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.Bacchus.BusinessObjects.Security;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
  [Serializable()]
  public class ROAssignableItem : BacchusReadOnlyBase
  {
    #region Internal Properities
        
    protected bool mIsVisible = false;
    protected string mName = "";
    protected string mDescription = "";

    #endregion

    #region Constructors

    public ROAssignableItem()
    { }

    #endregion

    #region Public Properities (get only)

    public string Name
    {
        get
        {
            return mName;
        }
    }

    public string Description
    {
        get
        {
            return mDescription;
        }
    }

    public bool IsVisible
    {
        get
        {
            return mIsVisible;
        }
    }

    #endregion

    #region Fetching

    /// <summary>
    /// textBased chooses the lookup. With false, ID, Name, Description and IsVisible are read by
    /// index 0 to 3, so the query must list them in that order. With true, they are read by column
    /// name, and the order does not matter.
    /// </summary>
    protected virtual void Fetch(SafeDataReader reader, bool textBased)
    {
        if (!(textBased))
        {
            mID = reader.GetInt32(0);
            mName = reader.GetString(1);
            mDescription = reader.GetString(2);
            mIsVisible = reader.GetBoolean(3);
            return;
        }

        mID = reader.GetInt32("ID");
        mName = reader.GetString("Name");
        mDescription = reader.GetString("Description");
        mIsVisible = reader.GetBoolean("IsVisible");
    }

    #endregion 
  }
}
