/*
 * Report form lookup data. ReportFormLookupList names the SelectReportForms procedure and hands
 * each row to ROReportFormInfo.GetROReportFormInfo. That method builds an item through the private
 * constructor and fills it in Fetch. A list is either created empty by NewReportFormLookupList or
 * obtained through Session.Instance().GetList with a DefaultCriteria for the list type.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  [Serializable()]
  public class ROReportFormInfo : BacchusReadOnlyBase<ROReportFormInfo>
  {
    #region Member Variables
    string mFormName;
    string mDescription;
    bool mIsActive;
    #endregion

    /// <summary>
    /// The constructor is private, so items are created only through GetROReportFormInfo.
    /// </summary>
    private ROReportFormInfo() { }

    #region Properties

    public string FormName
    {
      get
      {
        CanReadProperty("FormName");
        return mFormName;
      }
    }

    public string Description
    {
      get
      {
        CanReadProperty("Description");
        return mDescription;
      }
    }

    public bool IsActive
    {
      get
      {
        return mIsActive;
      }
    }

    #endregion

    protected override object GetIdValue()
    {
      return ID;
    }

    public static ROReportFormInfo GetROReportFormInfo(SafeDataReader reader)
    {
      ROReportFormInfo item = new ROReportFormInfo();
      // This always passes textBased as true, but Fetch reads columns by name either way.
      item.Fetch(reader, true);
      return item;
    }

    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      // The ID read here is what GetIdValue returns, and IsActive is read with GetBoolean, so that
      // column is expected to hold a boolean.
      SetID(reader.GetInt32("ID"));
      mFormName = reader.GetString("FormName");
      mDescription = reader.GetString("Description");
      mIsActive = reader.GetBoolean("IsActive");
    }

  }

  [Serializable()]
  [ReferenceList(typeof(ReportForm), SecurableCommandID.Export)]
  public class ReportFormLookupList : BacchusReadOnlyListBase<ReportFormLookupList, ROReportFormInfo>
  {
    public static ReportFormLookupList NewReportFormLookupList()
    {
      // This builds an empty list without touching the database.
      return new ReportFormLookupList();
    }

    public static ReportFormLookupList GetReportFormLookupList()
    {
      // The cast assumes GetList returns a ReportFormLookupList for criteria built on this type.
      return (ReportFormLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(ReportFormLookupList)));
    }

    protected override ROReportFormInfo PopulateROObject(SafeDataReader reader, bool textBased)
    {
      return ROReportFormInfo.GetROReportFormInfo(reader);
    }

    protected override string FetchSprocName
    {
      get
      {
        return "SelectReportForms";
      }
    }
  }
}
