using System;
using OblaVo.ActiveObjects;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using OblaVo.Observer;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// OccurrenceIncidentLookupList (read only list object).<br/>
  /// This is a generated base class.
  /// </summary>
  [Serializable]
  [ReferenceList(typeof(OccurrenceIncident), SecurableCommandID.Read)]
  [Register]
  [Subscribe("OccurrenceIncident")]
  public class OccurrenceIncidentLookupList : BacchusLookupListBase<OccurrenceIncidentLookupList, ROOccurrenceIncidentInfo, OccurrenceIncidentLookupItem>
  {

    #region Constructor

    /// <summary>
    /// Creates a new <see cref="OccurrenceIncidentLookupList"/> collection.
    /// </summary>
    private OccurrenceIncidentLookupList()
    {
      // The list registers and subscribes to the OccurrenceIncident channel named in the Subscribe
      // attribute, so it hears about incident updates.
      RegisterAndSubscribe();
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Factory method. Creates a new <see cref="OccurrenceIncidentLookupList"/> collection.
    /// </summary>
    /// <returns>A reference to the created <see cref="OccurrenceIncidentLookupList"/> collection.</returns>
    public static OccurrenceIncidentLookupList NewOccurrenceIncidentLookupList()
    {
      return new OccurrenceIncidentLookupList();
    }

    /// <summary>
    /// Factory method. Loads a <see cref="OccurrenceIncidentLookupList" /> collection.
    /// </summary>
    /// <returns>A reference to the fetched <see cref="OccurrenceIncidentLookupList" /> collection.</returns>
    public static OccurrenceIncidentLookupList GetOccurrenceIncidentLookupList()
    {
      // With no condition, this loads the whole list.
      return (OccurrenceIncidentLookupList)Session.Instance().GetList(new DefaultCriteria(typeof(OccurrenceIncidentLookupList)));
    }

    /// <summary>
    /// Factory method. Loads a <see cref="OccurrenceIncidentLookupList" /> collection.
    /// </summary>
    /// <returns>A reference to the fetched <see cref="OccurrenceIncidentLookupList" /> collection.</returns>
    public static OccurrenceIncidentLookupList GetOccurrenceIncidentLookupList(Condition condition)
    {
      // The condition goes into DynamicCriteria, which the session uses to build a filtered query.
      return (OccurrenceIncidentLookupList) Session.Instance().GetList(new DynamicCriteria(condition, typeof (OccurrenceIncidentLookupList)));
    }


    // Async page list, to be used on the client side and 
    // wrapped in a method that provides a delegate callback 
    public static IAsyncResult BeginPageList(Condition condition, ListPagedCallback listPagedCallback, AsyncCallback completeCallback, object state)
    {
      // This only starts the fetch. The caller must later pass the result to EndPageList.
      return Session.Instance().BeginPageList(new DynamicCriteria(condition, typeof(OccurrenceIncidentLookupList)),
                                      listPagedCallback, completeCallback, state);
    }

    // This message is received when the async fetch is complete
    // This method must be called on the client
    public static void EndPageList(IAsyncResult ar)
    {
      // This must get the same IAsyncResult that BeginPageList returned.
      Session.Instance().EndPageList(ar);
    }

    /// <summary>
    /// Do the page list on the server
    /// </summary>
    /// <param name="condition"></param>
    /// <param name="listPagedCallback">Called when the operation is complete on the server - hands back retrieved list to client</param>
    /// <param name="state">The state of this complete object</param>
    public static void PageList(Condition condition, ListPagedCallback listPagedCallback, object state)
    {
      // This is the synchronous server-side form. listPagedCallback hands each retrieved page
      // back.
      Session.Instance().PageList(new DynamicCriteria(condition, typeof(OccurrenceIncidentLookupList)),
                                      listPagedCallback, state);
    }

    public override bool IsHierarchical
    {
      get { return false; }
    }

    protected override QueryBuilder.FieldCollection GetSelectFields()
    {
      // The select fields come from ROOccurrenceIncidentInfo, so they must match the columns that
      // PopulateROObject reads.
      return ROOccurrenceIncidentInfo.GetSelectProperties();
    }

    protected override ROOccurrenceIncidentInfo PopulateROObject(Csla.Data.SafeDataReader reader, bool textBased)
    {
      return ROOccurrenceIncidentInfo.GetROOccurrenceIncidentInfo(reader, textBased);
    }

    #endregion

    #region Server Side Methods

    /// <summary>
    /// The context value to pass to the data layer when doing
    /// a select operation.
    /// </summary>
    protected override string FetchContext
    {
      // This context value must match the fetch stored procedure.
      get { return "OccurrenceIncident"; }
    }

    /// <summary>
    /// The name of the stored procedure to be called in order to
    /// fetch the contents of the Collection.
    /// </summary>
    protected override string FetchSprocName
    {
      get { return "SelectROOccurrenceIncidents"; }
    }

    /// <summary>
    /// After a root incident is updated, this builds the read-only row that the list holds for it.
    /// </summary>
    protected override ROOccurrenceIncidentInfo NewROFromRootObject(OccurrenceIncidentLookupItem updatedObject)
    {
      return ROOccurrenceIncidentInfo.NewROOccurrenceIncidentInfo(updatedObject);
    }

    /// <summary>
    /// Used by factory method with a condition (for paging).
    /// </summary>
    /// <returns>A new list.</returns>
    protected override OccurrenceIncidentLookupList CreateNewList()
    {
      // Paging fills a fresh list built here, so each new list also registers and subscribes.
      return new OccurrenceIncidentLookupList();
    }

    /// <summary>
    /// Override to handle custom broadcast messages
    /// </summary>
    /// <param name="sender">Communication source object.</param>
    /// <param name="channelName">Channel identifier.</param>
    /// <param name="e">Optional event arguments.</param>
    protected override void OnChannelNotification(IPublisher sender, string channelName, ObserverEventArgs e)
    {
    }

    #endregion

  }
}
