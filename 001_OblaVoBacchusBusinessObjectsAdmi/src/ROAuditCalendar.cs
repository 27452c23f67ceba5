/*
 * Read-only audit calendar item whose identity is its ID alone. It is built either from a reader
 * row through the inherited four-column Fetch, which includes IsVisible, or from a
 * NumberSequenceAssignedItem whose ID, name, description and visibility it copies.
 */
using System;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Administration
{
  [Serializable()]
  public class ROAuditCalendar : ROAssignableItem
  {
    #region Constructors

    private ROAuditCalendar()
    { }

    #endregion

    #region Public Methods

    public override string ToString()
    {
        return "DocumentType/" + mID.ToString();
    }

    /// <summary>
    /// Two calendars are equal when their IDs match; a null or a non-calendar argument gives false.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || obj as ROAuditCalendar == null)
            return false;
        return this.ID.Equals((obj as ROAuditCalendar).ID);
    }

    /// <summary>
    /// object.Equals makes two nulls equal and one null unequal before the Equals override runs.
    /// </summary>
    public static bool operator ==(ROAuditCalendar itemA, ROAuditCalendar itemB)
    {
        return object.Equals(itemA, itemB);
    }

    public static bool operator !=(ROAuditCalendar itemA, ROAuditCalendar itemB)
    {
        return !(itemA == itemB);
    }

    /// <summary>
    /// Hashes the same string ToString returns, so calendars with equal IDs hash alike, as Equals
    /// requires.
    /// </summary>
    public override int GetHashCode()
    {
        return ("DocumentType/" + mID.ToString()).GetHashCode();
    }

    public override void ApplyValues(BacchusReadOnlyBase roObject)
    {

    }

    #endregion

    #region Internal Methods

    internal static ROAuditCalendar GetROAuditCalendar(SafeDataReader reader, bool textBased)
    {
      ROAuditCalendar retVal = new ROAuditCalendar();
      retVal.Fetch(reader, textBased);
      return retVal;
    }

    internal static ROAuditCalendar NewAuditCalendar(NumberSequenceAssignedItem assignedItem)
    {
        ROAuditCalendar newCalendar = new ROAuditCalendar();

        newCalendar.mID = assignedItem.ID;
        newCalendar.mName = assignedItem.Name;
        newCalendar.mDescription = assignedItem.Description;
        newCalendar.mIsVisible = assignedItem.IsVisible;

        return newCalendar;
    }

    #endregion
        
    #region Criteria

    [Serializable()]
    private class Criteria : CriteriaBase
    {
      /// <summary>
      /// Holds -1 until the constructor stores the requested ID.
      /// </summary>
      public int ID = -1;

      public Criteria(int id) : base(typeof(ROAuditCalendar))
      {
          ID = id;
      }
    }
    #endregion
  }
}
