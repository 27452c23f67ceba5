using System;
using System.Text;
using System.Collections.ObjectModel;
using System.Data;

using Csla;
using Csla.Data;

using OblaVo.ActiveObjects;
using OblaVo.Filters.Conditions;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.BusinessObjects.Core.Assignment;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
using OblaVo.Bacchus.BusinessObjects.Attributes;
using Garnoro.BusinessObjects.OccurrencesCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences
{
  /// <summary>
  /// ReportTypeJobRole business object class.
  /// </summary>
  /// <remarks>
  /// This is a generated <see cref="ReportTypeJobRole"/> business object.
  /// This class is a child of <see cref="ReportType"/> not of a <see cref="ReportTypeBase"/> class.
  /// It is not an abstract class.
  /// </remarks>
  [Serializable]
  public class ReportTypeJobRole : BacchusBusinessBase<ReportTypeJobRole>, IAssignedReferenceItem
  {
    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="ReportTypeJobRole"/> item.
    /// </summary>
    private ReportTypeJobRole()
    { 
      /* require use of factory methods */ 
      MarkAsChild();
    }

    /// <summary>
    /// Copies the role's values so the new link can be shown before it is saved; the parent report
    /// type ID is not set here.
    /// </summary>
    private ReportTypeJobRole(ROJobRole role)
      : this()
    {
      // The ID of this object is the job role's ID, not a row ID of its own, which is why
      // collection lookups by ID find the role.
      SetID(role.ID);
      mTitle = role.Title;
      mDescription = role.Description;
      mResponsibilities = role.Responsibilities;
      mIsArchived = role.IsArchived;
    }

    #endregion

    #region Attributes
    
		// Member variables
		private bool mIsArchived = false;
    private string mTitle = string.Empty;
		private string mDescription = string.Empty;
		private string mResponsibilities = string.Empty;
    

		/// <summary>
    /// The <see cref="ReportTypeJobRole"/> Title of <see cref="ReportTypeJobRole"/>
		/// Formal Attribute Description:
		/// <para> Text description of the Job Role Title assocaited with a report type, related to the jobroles table.</para>
		/// </summary>
    public string Title
    {
      get
      {
        return mTitle; 
      }
    }

		/// <summary>
    /// The <see cref="ReportTypeJobRole"/> Description of <see cref="ReportTypeJobRole"/>
		/// Formal Attribute Description:
		/// <para> Text description of the job role description assocaited with a report type, related to the jobroles table.</para>
		/// </summary>
    public string Description
    {
      get
      {
        return mDescription; 
      }
    }

		/// <summary>
    /// The <see cref="ReportTypeJobRole"/> Responsibilities of <see cref="ReportTypeJobRole"/>
		/// Formal Attribute Description:
		/// <para> Text description of the job role description to respond towards a report type, related to the jobroles table.</para>
		/// </summary>
    public string Responsibilities
    {
      get
      {
        return mResponsibilities; 
      }
    }

    public bool IsArchived
    {
      get
      {
        return mIsArchived;
      }
    }

    #endregion

    #region IAssignedReferenceItem Members


    #endregion

    #region Factory Methods

    internal static ReportTypeJobRole NewReportTypeJobRole(ROJobRole role)
    {
      return new ReportTypeJobRole(role);
    }

    /// <summary>
    /// Factory method. Loads a <see cref="ReportTypeJobRole"/> object, based on given parameters.
    /// </summary>
    /// <returns>A reference to the fetched <see cref="ReportTypeJobRole"/> object.</returns>
    internal static ReportTypeJobRole GetReportTypeJobRole(SafeDataReader reader)
    {
      ReportTypeJobRole obj = new ReportTypeJobRole();
      // The text-based flag is passed, though Fetch below always reads by column name.
      obj.Fetch(reader, true);
      return obj;
    }
    #endregion

    #region Data Access

    #region Data Access - Fetch

    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      // Columns are always read by name here, whatever textBased says.
      SetID(reader.GetInt32("JobRoleID"));
      SetParentID(reader.GetInt32("ReportTypeID"));
      mTitle = reader.GetString("Title");
      mDescription = reader.GetString("Description");
      mResponsibilities = reader.GetString("Responsibilities");
      mIsArchived = reader.GetBoolean("IsArchived");
      // Marks the row as loaded from the database, so saving it does not insert it again.
      this.MarkOld();
    }

    /// <summary>
    /// The update type is ignored; every operation is keyed only by the report type and job role
    /// pair.
    /// </summary>
    protected override Collection<IDataParameter> GetParametersCollection(BusinessBaseUpdateType updateType)
    {      
      Collection<IDataParameter> parameters = new Collection<IDataParameter>();
      parameters.Add(ConnectionFactory.GetParameter("@ReportTypeID", ParentID, -1, "Sql"));
      parameters.Add(ConnectionFactory.GetParameter("@JobRoleID", ID, -1, "Sql"));
      return parameters;
    }

    protected override void DoDeleteUpdate(UpdateEventArgs args)
    {

      // Deletes the link row only, then raises an event on the parent report type.
      DatabaseHelper.ExecuteNonQuery( "DeleteReportTypeJobRole", GetParametersCollection(BusinessBaseUpdateType.Delete), ConnectionID, null);
      args.AddEvent("ReportType", "DisassociatedFromJobRole", this);
    }

    protected override void DoInsertUpdate(UpdateEventArgs args)
    {
      // Only insert and delete are handled here, since the link holds no editable fields of its
      // own.
      DatabaseHelper.ExecuteNonQuery("InsertNewReportTypeJobRole", GetParametersCollection(BusinessBaseUpdateType.Insert), ConnectionID, null);
      args.AddEvent("ReportType", "AssociatedToJobRole", this);
    }
    #endregion
    #endregion

    #region Child Server Object

    /// <summary>
    /// Finds the same role by ID in the parent's JobRoles collection; a null parent gives null.
    /// </summary>
    protected override ReportTypeJobRole GetServerObject(IBacchusGenericBusinessBase parentServerObject)
    {
      if (parentServerObject != null)
        return (parentServerObject as ReportType).JobRoles.ItemByID(this.ID);
      else
        return null;
    }
    #endregion

    /// <summary>
    /// Left empty, so a refetch does not reload this child on its own.
    /// </summary>
    protected override void ReFetch()
    {
    }

    #region Security

    #region Apply Security

    protected override void ApplySecurity()
    {
      base.ApplySecurity();
      // Viewing is always allowed, whatever the base security set.
      mCanView = true;
    }
    #endregion

    #endregion
  }
}
