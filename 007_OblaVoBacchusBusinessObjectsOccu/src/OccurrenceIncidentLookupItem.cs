using System;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// OccurrenceIncidentLookupItem (read only object).<br/>
  /// This is a generated base class.
  /// </summary>
  [Serializable]
  public class OccurrenceIncidentLookupItem : ManagedListItemBase<OccurrenceIncidentLookupItem>
  {
    #region Properties

    private string mNumber = String.Empty;
    /// <summary>
    /// Gets the Number.
    /// </summary>
    /// <value>The Number.</value>
    public string Number
    {
      get { return mNumber; }
      set { mNumber = value; }
    }

    private string mTitle = String.Empty;
    /// <summary>
    /// Gets the Title.
    /// </summary>
    /// <value>The Title.</value>
    public string Title
    {
      get { return mTitle; }
      set { mTitle = value; }
    }

    private string mReportTypeName = String.Empty;
    /// <summary>
    /// Gets the ReportTypeName.
    /// </summary>
    /// <value>The ReportTypeName.</value>
    public string ReportTypeName
    {
      get { return mReportTypeName; }
      set { mReportTypeName = value; }
    }

    protected override SecurableObjectType ObjectType
    {
      // A lookup item is not securable on its own, so reading this value throws.
      get { throw new NotSupportedException(); }
    }

    protected override OblaVo.Bacchus.BusinessObjects.CommonTypes.ModuleKey Module
    {
      // As with ObjectType, the module is not available here and reading it throws.
      get { throw new NotSupportedException(); }
    }

    #endregion

    #region Constructor


    /// <summary>
    /// Creates a new <see cref="OccurrenceIncidentLookupItem"/> object.
    /// </summary>
    private OccurrenceIncidentLookupItem() 
      : base(false)
    {
      // A temporary NewID is set; Fetch overwrites it when the item is loaded.
      SetID(NewID);
    }

    #endregion

    #region Factory Methods

    /// <summary>
    /// Factory method. Creates a new <see cref="OccurrenceIncidentLookupItem"/> object, which is a new root object.
    /// <para>
    ///   <newpara><term>Created</term><description>3/04/2012 3:01:47 PM</description></newpara>
    ///   <newpara><term>Revised</term><description>3/04/2012 3:01:47 PM</description></newpara>
    /// </para>
    /// </summary>
    /// <returns>A reference to the created <see cref="OccurrenceIncidentLookupItem"/> object.</returns>
    public static OccurrenceIncidentLookupItem NewOccurrenceIncidentLookupItem()
    {
      return new OccurrenceIncidentLookupItem();
    }

    /// <summary>
    /// Factory method. Loads a <see cref="OccurrenceIncidentLookupItem"/> object from the database, based on given criteria.
    /// </summary>
    /// <param name="id">The ID parameter of the OccurrenceIncidentLookupItem to fetch.</param>
    /// <returns>A reference to the fetched root <see cref="OccurrenceIncidentLookupItem"/> object.</returns>
    public static OccurrenceIncidentLookupItem GetOccurrenceIncidentLookupItem(int id)
    {
      // The as cast returns null instead of throwing when the session hands back another type.
      return Session.Instance().GetObject(new DefaultCriteria(id, typeof (OccurrenceIncidentLookupItem))) as OccurrenceIncidentLookupItem;
    }


    /// <summary>
    /// Factory method. Loads a <see cref="OccurrenceIncidentLookupItem"/> object from a SafeDataReader instance.
    /// </summary>
    /// <param name="reader">A SafeDataReader positioned at the appropriate dataset record.</param>
    /// <returns>A reference to the fetched child <see cref="OccurrenceIncidentLookupItem"/> object.</returns>
    internal static OccurrenceIncidentLookupItem GetOccurrenceIncidentLookupItem(Csla.Data.SafeDataReader reader)
    {
      var lOccurrenceIncidentLookupItem = new OccurrenceIncidentLookupItem();
      // show the framework that this is a root object
      lOccurrenceIncidentLookupItem.Fetch(reader, false);
      return lOccurrenceIncidentLookupItem;
    }

    /// <summary>
    /// Field paths start with the OccurrenceIncident type name. ReportTypeID.Name goes through the
    /// report type reference to get its name.
    /// </summary>
    public static FieldCollection GetSelectProperties()
    {
      var lFields = new FieldCollection();
      lFields.Add(new Field(string.Format("{0}.ID", typeof (OccurrenceIncident).Name)));
      lFields.Add(new Field(string.Format("{0}.Number", typeof(OccurrenceIncident).Name)));
      lFields.Add(new Field(string.Format("{0}.Title", typeof (OccurrenceIncident).Name)));
      lFields.Add(new Field(string.Format("{0}.ReportTypeID.Name", typeof (OccurrenceIncident).Name)));
      return lFields;
    }

    protected override void ApplySecurity()
    {
      // Security is not checked per item; every lookup item can be viewed.
      mCanView = true;
    }

    public override bool IsHierarchical
    {
      get { return false; }
    }

    #endregion
  }

}
