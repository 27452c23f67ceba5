/*
 * Read-only approval template whose identity is its ID alone. Instances are built from a data
 * reader row or copied from another template, and the name and description are carried along with
 * the ID.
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
  public class ROApprovalTemplate : ROAssignableItem
  {
    #region Constructors

    private ROApprovalTemplate()
    { }

    #endregion

    #region Public Methods

    public override string ToString()
    {
        return "ApprovalTemplate/" + mID.ToString();
    }

    /// <summary>
    /// Two templates are equal when their IDs match, whatever their name or description; a null or
    /// non-template argument gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || obj as ROApprovalTemplate == null)
            return false;
        return this.ID.Equals((obj as ROApprovalTemplate).ID);
    }

    /// <summary>
    /// object.Equals treats two nulls as equal and one null as unequal before it calls the Equals
    /// override.
    /// </summary>
    public static bool operator ==(ROApprovalTemplate itemA, ROApprovalTemplate itemB)
    {
        return object.Equals(itemA, itemB);
    }

    public static bool operator !=(ROApprovalTemplate itemA, ROApprovalTemplate itemB)
    {
        return !(itemA == itemB);
    }

    /// <summary>
    /// Hashes the same string ToString builds, e.g. "ApprovalTemplate/7" for ID 7, so equal IDs
    /// give equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        return ("ApprovalTemplate/" + mID.ToString()).GetHashCode();
    }

    public override void ApplyValues(BacchusReadOnlyBase roObject)
    {

    }

    #endregion

    #region Internal Methods

    internal static ROApprovalTemplate GetROApprovalTemplate(SafeDataReader reader, bool textBased)
    {
      ROApprovalTemplate retVal = new ROApprovalTemplate();
      retVal.Fetch(reader, textBased);
      return retVal;
    }

    internal static ROApprovalTemplate NewApprovalTemplate(ROApprovalTemplate oldItem)
    {
      ROApprovalTemplate newItem = new ROApprovalTemplate();

      newItem.mID = oldItem.ID;
      newItem.mName = oldItem.Name;
      newItem.mDescription = oldItem.Description;

      return newItem;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Reads three columns only, so IsVisible keeps its false default. Positional mode expects ID,
    /// Name and Description at indexes 0 to 2.
    /// </summary>
    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
        if (!(textBased))
        {
            mID = reader.GetInt32(0);
            mName = reader.GetString(1);
            mDescription = reader.GetString(2);

            return;
        }

        mID = reader.GetInt32("ID");        
        mName = reader.GetString("Name");
        mDescription = reader.GetString("Description");
    }

    #endregion 

  }
}
