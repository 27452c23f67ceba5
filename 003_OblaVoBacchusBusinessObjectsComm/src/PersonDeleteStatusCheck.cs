/*
 * Decides whether a person may be deleted and, if so, collects the attachment file paths linked to
 * that person. GetPersonDeleteStatusCheck passes criteria through Session2 to DataPortal_Fetch,
 * which opens a connection and hands it to GetPersonDeleteInfo. That method first asks
 * PersonRefStatusRO for general references, then scans the wizard reference strings for the
 * person's ID. Attachment paths are read only when neither check finds a reference. Callers read
 * IsReferenced and ManagedAttachmentsToDelete once the fetch has finished.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using CSLA;
using CSLA.Data;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.DataAccess;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
 	[Serializable()]
  public class PersonDeleteStatusCheck : BacchusReadOnlyBase
  {
    [Serializable()] 
    private class Criteria : CriteriaBase
    {
      public int mPerson;

      public Criteria(int person) 
        : base(typeof(PersonDeleteStatusCheck))
      {
        mPerson = person;
      }
    }

    private string CheckPersonWizardReferencesSprocName { get { return "CheckPersonWizardReferences"; } }

    #region Attributes

    private bool mIsReferenced;
    /// <summary>
    /// Filled only by PopulateDeleteInfo, so it stays empty whenever the person is referenced.
    /// </summary>
    private ArrayList mManageAttachmentsToDelete;

    #endregion

    #region Factory Methods

    private PersonDeleteStatusCheck()
    {
      // Created here so ManagedAttachmentsToDelete never returns null, even when no paths are
      // read.
      mManageAttachmentsToDelete = new ArrayList();
    }

    public bool IsReferenced
    {
      get { return mIsReferenced; }
    }

    public ArrayList ManagedAttachmentsToDelete
    {
      get { return mManageAttachmentsToDelete; }
    }

    public static PersonDeleteStatusCheck GetPersonDeleteStatusCheck(int person)
    {
      // The cast uses as, so a result of another type comes back as null instead of throwing.
      return Session2.Instance().GetObject(new Criteria(person)) as PersonDeleteStatusCheck;
    }

    #endregion                                             

    #region Data Acess

    protected override void DataPortal_Fetch(object criteria)
    {
      Criteria crit = (Criteria)criteria;
      Fetch(crit.mPerson);
    }

    protected override void Fetch(int person)
    {
      using (IDbConnection connection = CreateConnection())
      {
        // open the connection
        connection.Open();
        try
        {
          AdoHelper helper = AdoHelper.CreateHelper(Provider);
          // Every reader in GetPersonDeleteInfo runs on this one open connection, which the
          // finally block closes even if a read throws.
          GetPersonDeleteInfo(connection, helper, person);

        }
        finally
        {
          connection.Close();
        }
      }
    }

    private void GetPersonDeleteInfo(IDbConnection conn, AdoHelper helper, int person)
    {
      var isReferenced = false;
      // This check runs through its own session fetch, not through the connection opened in Fetch.
      PersonRefStatusRO status = PersonRefStatusRO.GetConflictStatus(person);
      if (status.RefStatus == PersonRefStatus.HasRefs)
      {
        isReferenced = true;
      }

      mIsReferenced = isReferenced;

      List<string> values;

      // The procedure is called without parameters, so it returns references for every person; the
      // match against this person is made in FetchDefaultValueIsArchived.
      using (SafeDataReader reader = new SafeDataReader(
        helper.ExecuteReader(conn, CheckPersonWizardReferencesSprocName)))
      {
        try
        {
          values = PopulateWizardReferences(reader);
        }
        finally
        {
          reader.Close();
        }
      }
      // The short-circuit skips scanning the values when the general check already found a
      // reference.
      mIsReferenced = mIsReferenced || FetchDefaultValueIsArchived(values, person);

      if (!mIsReferenced)
      {
        using (SafeDataReader reader = new SafeDataReader(
          helper.ExecuteReader(conn, "SelectPersonLinkedAttachmentPaths", new object[] { person })))
        {
          try
          {
            // The 4 tells PopulateDeleteInfo to read four consecutive result sets from this
            // procedure.
            PopulateDeleteInfo(reader, 4);
          }
          finally
          {
            reader.Close();
          }
        }
      }
    }

    /// <summary>
    /// Returns true when a reference's first semicolon-separated field is not "-1" and its last
    /// field parses to personID. For "12;3;57" with personID 57, the first field "12" passes, "57"
    /// parses and matches, so the result is true; "-1;57" is skipped, and a non-numeric last field
    /// never matches.
    /// </summary>
    private bool FetchDefaultValueIsArchived(IEnumerable<object> wizardReferences, int personID)
    {
      foreach (var wizardReference in wizardReferences)
      {
        if (wizardReference is string)
        {
          var stringReference = (string) wizardReference;
          var referenceSplit = stringReference.Split(';');
          if (referenceSplit[0] != "-1")
          {
            stringReference = referenceSplit[referenceSplit.Length - 1];
            var defaultValueId = 0;
            if (
              int.TryParse(stringReference, out defaultValueId) &&
              defaultValueId == personID)
              return true;
          }
        }
      }
      return false;
    }

    private List<string> PopulateWizardReferences(SafeDataReader wizardReferencesReader)
    {
      List<string> values = new List<string>();
      int count = wizardReferencesReader.FieldCount;
      while (wizardReferencesReader.Read())
      {
        for (int i = 0; i < count; i++)
        {
          // Every column of every row becomes its own entry, so the list is flat and keeps no row
          // boundaries.
          string value = wizardReferencesReader.GetString(i);
          values.Add(value);
        }
      }
      return values;
    }

    private void PopulateDeleteInfo(SafeDataReader attachmentPathsReader, int resultSetCount)
    {
      // get all attachment paths in order to delete the unreferenced files
      SortedList pathsToDelete = new SortedList();
      int resultSetIndex = 0;
      while (resultSetIndex < resultSetCount)
      {
        while (attachmentPathsReader.Read())
        {
          string path = attachmentPathsReader.GetString(0);
          // Assigning by key instead of calling Add lets a path repeated within or across result
          // sets collapse into one entry instead of throwing.
          pathsToDelete[path] = true;
        }
        // NextResult is also called after the last set; its return value is ignored.
        attachmentPathsReader.NextResult();
        resultSetIndex++;
      }
      foreach (DictionaryEntry de in pathsToDelete)
      {
        PathDeleteInfo pdi = new PathDeleteInfo((string)de.Key);
        // SortedList enumerates in ascending key order, and inserting each at index 0 reverses it;
        // paths "a" and "b" end up as [b, a].
        mManageAttachmentsToDelete.Insert(0, pdi);
      }
    }

    #endregion Data Access
  }
}
