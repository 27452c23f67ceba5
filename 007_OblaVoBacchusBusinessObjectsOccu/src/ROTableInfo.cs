/*
 * List definition summaries. ROTableInfoList runs SelectListDefinitions through
 * Session.Instance().GetList and hands each row to ROTableInfo. The ROTableInfo constructor reads
 * every column once into readonly fields. The comma-separated SearchableColumns value becomes a
 * list of names, and the count of field references decides CanDelete.
 */
using System;
using System.Collections.Generic;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  public class ROTableInfo : BacchusReadOnlyBase<ROTableInfo>
  {
    readonly string mDisplayName;
    readonly string mFetchContext = string.Empty;
    readonly IList<string> mSearchableColumns = new List<string>();
    readonly int mFieldReferenceCount;

    public IList<string> SearchableColumnNames
    {
      get
      {
        // This returns the same list instance the item holds, so changes made by a caller show up
        // through this property.
        return mSearchableColumns;
      }
    }

    public string DisplayName
    {
      get
      {
        CanReadProperty("DisplayName");
        return mDisplayName;
      }
    }


    public string FetchContext
    {
      get
      {
        return mFetchContext;
      }
    }

    public bool CanDelete
    {
      get
      {
        // Only a definition with no field references can be deleted; a count of 1 or more gives
        // false.
        return mFieldReferenceCount == 0;
      }
    }

    protected override object GetIdValue()
    {
      return ID;
    }

    internal ROTableInfo(SafeDataReader dr)
    {
      SetID(dr.GetInt32("ID"));
      mDisplayName = dr.GetString("DisplayName");
      mFetchContext = dr.GetString("FetchContext");
      mFieldReferenceCount = dr.GetInt32("FieldReferenceCount");
      string columns = dr.GetString("SearchableColumns");
      // Split neither trims nor drops empty entries: "Name, Code" gives "Name" and " Code", and an
      // empty string gives a single empty name.
      string[] columnNames = columns.Split(",".ToCharArray());
      foreach (string s in columnNames)
      {
        mSearchableColumns.Add(s);
      }
    }

    public static ROTableInfo GetROTableInfo(SafeDataReader dr)
    {
      return new ROTableInfo(dr);
    }

  }

  [Serializable()]
  public class ROTableInfoList : BacchusReadOnlyListBase<ROTableInfoList, ROTableInfo>
  {
    /// <summary>
    /// The textBased flag is ignored, and columns are always read by name.
    /// </summary>
    protected override ROTableInfo PopulateROObject(SafeDataReader reader, bool textBased)
    {
      return ROTableInfo.GetROTableInfo(reader);
    }

    public static ROTableInfoList GetROTableInfoList()
    {
        return (ROTableInfoList)Session.Instance().GetList(new DefaultCriteria(typeof(ROTableInfoList)));
    }

    protected override string FetchSprocName
    {
      get
      {
        return "SelectListDefinitions";
      }
    }
  }
}
