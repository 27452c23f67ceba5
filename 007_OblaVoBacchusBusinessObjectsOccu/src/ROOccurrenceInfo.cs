/*
 * Read-only occurrence summaries. ROOccurrenceInfoList is fetched through the CSLA data portal and
 * names sprocFetchROOccurrenceList as its stored procedure. It supplies PopulateROObject so the
 * base list can turn reader rows into ROOccurrenceInfo items. Each item copies its columns once,
 * by name, in its constructor and exposes only getters, each guarded by CanReadProperty.
 */
using System;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  [Obsolete]
  public class ROOccurrenceInfoList : BacchusReadOnlyListBase<ROOccurrenceInfoList, ROOccurrenceInfo>
  {
    /// <summary>
    /// The textBased flag is ignored, and rows are read by column name through GetROOccurrenceInfo.
    /// </summary>
    protected override ROOccurrenceInfo PopulateROObject(SafeDataReader reader, bool textBased)
    {
      return ROOccurrenceInfo.GetROOccurrenceInfo(reader);
    }

    public static ROOccurrenceInfoList GetROOccurrenceInfoList()
    {
      // Null criteria means the fetch is not narrowed by any key here.
      return DataPortal.Fetch<ROOccurrenceInfoList>(null);
    }

    protected override string FetchSprocName
    {
      get
      {
        return "sprocFetchROOccurrenceList";
      }
    }
  }

  [Serializable()]
  [Obsolete]
  public class ROOccurrenceInfo : BacchusReadOnlyBase<ROOccurrenceInfo>
  {

    /// <summary>
    /// ReportType and Classification start as empty strings, while the other string fields stay
    /// null until the constructor reads them.
    /// </summary>
    string mReportType = string.Empty;
    string mClassification = string.Empty;
    string mReportedBy;
    DateTime mReportedOn;
    string mRecordedBy;
    DateTime mRecordedOn;

    public string ReportedBy
    {
      get
      {
        CanReadProperty("ReportedBy");
        return mReportedBy;
      }
    }

    public DateTime ReportedOn
    {
      get
      {
        CanReadProperty("ReportedOn");
        return mReportedOn;
      }
    }

    public string RecordedBy
    {
      get
      {
        CanReadProperty("RecordedBy");
        return mRecordedBy;
      }
    }

    public DateTime RecordedOn
    {
      get
      {
        CanReadProperty("RecordedOn");
        return mRecordedOn;
      }
    }

    public string ReportType
    {
      get
      {
        CanReadProperty("ReportType");
        return mReportType;
      }
    }

    public string Classification
    {
      get
      {
        CanReadProperty("Classification");
        return mClassification;
      }
    }

    protected override object GetIdValue()
    {
      // Identity is the ID column value stored by SetID in the constructor.
      return ID;
    }

    /// <summary>
    /// Every column is read by name, so the column order in the result set does not matter.
    /// </summary>
    internal ROOccurrenceInfo(SafeDataReader dr)
    {
      SetID(dr.GetInt32("ID"));
      mReportedBy = dr.GetString("ReportedBy");
      mReportedOn = dr.GetDateTime("ReportedOn");
      mRecordedBy = dr.GetString("RecordedBy");
      mRecordedOn = dr.GetDateTime("RecordedOn");
      mClassification = dr.GetString("Classification");
      mReportType = dr.GetString("ReportType");
    }

    public static ROOccurrenceInfo GetROOccurrenceInfo(SafeDataReader dr)
    {
      return new ROOccurrenceInfo(dr);
    }
  }
}
