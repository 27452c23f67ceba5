/*
 * Reports whether one person or a set of persons is referenced elsewhere, ignoring a fixed list of
 * person-owned tables. Both GetConflictStatus overloads send criteria through Session2 to
 * DataPortal_Fetch. That method turns either criteria into an int array for
 * ReferenceChecker.FlatItemHasReferences and stores HasRefs or NoRefs in RefStatus.
 */
using System;
using System.Collections;
using CSLA;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
  [Serializable()]
  public class PersonRefStatusRO : BacchusReadOnlyBase
  {
    [Serializable()]
    private class Criteria : CriteriaBase
    {
      public int mPersonID;

      public Criteria(int personID)
        : base(typeof(PersonRefStatusRO))
      {
        mPersonID = personID;
      }

      public int PersonID
      {
        get { return mPersonID; }
      }
    }

    [Serializable()]
    private class CriteriaList : CriteriaBase
    {
      /// <summary>
      /// Must hold boxed ints; ArrayList.ToArray(typeof(int)) throws InvalidCastException for any
      /// other element type.
      /// </summary>
      public ArrayList mIDList;

      public CriteriaList(ArrayList list)
        : base(typeof(PersonRefStatusRO))
      {
        mIDList = list;
      }

      public ArrayList IDList
      {
        get { return mIDList; }
      }
    }

    #region Attributes

    private PersonRefStatus mPersonRefStatus;

    #endregion

    #region Factory Methods

    public PersonRefStatusRO()
    {
    }

    public PersonRefStatus RefStatus
    {
      get { return mPersonRefStatus; }
      set { mPersonRefStatus = value; }
    }

    public static PersonRefStatusRO GetConflictStatus(int personID)
    {
      return Session2.Instance().GetObject(new Criteria(personID)) as PersonRefStatusRO;
    }

    public static PersonRefStatusRO GetConflictStatus(ArrayList list)
    {
      return Session2.Instance().GetObject(new CriteriaList(list)) as PersonRefStatusRO;
    }

    #endregion

    #region Data Access

    protected override void DataPortal_Fetch(object criteria)
    {
      // List criteria are checked first; any other criteria object is cast to Criteria and must be
      // one.
      if (criteria is CriteriaList)
      {
        CriteriaList critList = (CriteriaList)criteria;
        Fetch((int[])critList.IDList.ToArray(typeof(int)));
        return;
      }
      Criteria crit = (Criteria)criteria;
      Fetch(new int[] { crit.PersonID });
    }

    private void Fetch(int[] ids)
    {
      ReferenceChecker checker = new ReferenceChecker();
      // One status is produced for the whole ID array; the person-owned tables from
      // GetExcludedReferences are left out of the check.
      if (checker.FlatItemHasReferences("Person", GetExcludedReferences(), ids))
      {
        RefStatus = PersonRefStatus.HasRefs;
        return;
      }
      RefStatus = PersonRefStatus.NoRefs;
    }

    private string[] GetExcludedReferences()
    {
      return new string[]
      {
        "Attendee",
        "PersonAttachment",
        "PersonCompetency",
        "PersonJobRole",
        "PersonNote",
        "PersonRelatedPerson",
        "PersonReview",
        "PersonStaticRole",
        "Permission"
      };
    }

    #endregion Data Access
  }
}
