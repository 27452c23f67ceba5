/*
 * Holds one competency status: a named list item with a colour, kept as the text form of an ARGB
 * integer. A status comes from one of three places: a new ID, a session lookup by ID, or a data
 * reader row. Fetch reads the colour and then lets the base read the shared fields. On save,
 * GetParametersCollection builds the parameter list for each kind of update. CopyValuesTo copies
 * the colour from another status after the base copies its own fields.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People
{
  [Serializable]
  public class CompetencyStatus : ManagedListItemBase
  {
    /// <summary>
    /// Color.White.ToArgb() is -1, so a new status starts with the text "-1", and ColorInt returns
    /// -1 for it.
    /// </summary>
    private string mColor = System.Drawing.Color.White.ToArgb().ToString();

    #region Constructor
    private CompetencyStatus() : base(false) { }

    private CompetencyStatus(int id) : base(id, false) { }
    #endregion

    #region Properties

    public string Color
    {
      get { return this.mColor; }
      // Assigning the same text again does nothing, so no dirty flag or notification is raised.
      set
      {
        if(value != this.mColor)
        {
          mColor = value;
          this.MarkDirtyNotify("Color", this.mColor, string.Empty);
        }
      }
    }

    /// <summary>
    /// Turns the stored text into a number and back. An empty string gives 0. Any other text goes
    /// to int.Parse, so text that is not a number throws FormatException.
    /// </summary>
    public int ColorInt
    {
      get
      {
        if(this.Color == string.Empty)
          return 0;

        return int.Parse(this.Color);
      }
      set { this.Color = value.ToString(); }
    }
    #endregion

    #region Creation

    public static CompetencyStatus NewCompetencyStatus()
    {
      return new CompetencyStatus(Session2.NewID);
    }

    public static CompetencyStatus GetCompetencyStatus(int id)
    {
      return Session2.Instance().GetObject(new DefaultCriteria(id, typeof(CompetencyStatus))) as CompetencyStatus;
    }

    /// <summary>
    /// Builds the status from a reader row by column position (textBased is false), so the reader
    /// must list its columns in the order Fetch expects.
    /// </summary>
    internal static CompetencyStatus GetCompetencyStatus(SafeDataReader reader)
    {
      CompetencyStatus Tmp = new CompetencyStatus();
      Tmp.Fetch(reader,false);
      return Tmp;
    }

    /// <summary>
    /// Takes the base field list for this type and adds "CompetencyStatus.Color" at the end. This
    /// is the column Fetch reads by position.
    /// </summary>
    public static OblaVo.QueryBuilder.FieldCollection GetSelectProperties()
    {
      OblaVo.QueryBuilder.FieldCollection Tmp = GetSelectProperties(typeof(CompetencyStatus).Name, false);

      Tmp.Add(string.Format("{0}.Color", typeof(CompetencyStatus).Name));
      return Tmp;
    }
    #endregion

    #region Overrides
    protected override SecurableObjectType ObjectType
    {
      get { return SecurableObjectType.CompetencyStatus; }
    }

    protected override ModuleKey Module
    {
      get { return ModuleKey.People; }
    }

    protected override void  Fetch(SafeDataReader reader, bool textBased)
    {
      // By position, the colour sits at index 8 when the item is hierarchical and at index 6 when
      // it is not. It is read before base.Fetch runs.
      this.mColor = textBased? reader.GetString("Color"):reader.GetString(this.IsHierarchical?8:6);

      base.Fetch(reader, textBased);
    }

    protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      // A delete uses only the base parameters. Inserts and modifies build their own list below.
      if(updateType == BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);

      ArrayList List = new ArrayList();

      // Only a modify sends @ID. An insert sends the creation fields instead, and both send name,
      // colour, optional parent and visibility.
      if(updateType == BusinessBaseUpdateType.Modify)
        List.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));
      
      // The name is trimmed before it is sent, so leading and trailing spaces never reach the
      // database.
      List.Add(ConnectionFactory.GetParameter("@Name", mName.Trim(), string.Empty, "Sql"));
      List.Add(ConnectionFactory.GetParameter("@Color", this.mColor, string.Empty, "Sql"));

      // @ParentID is added only for hierarchical items. This matches the shifted colour position
      // in Fetch.
      if(IsHierarchical)
        List.Add(ConnectionFactory.GetParameter("@ParentID", this.ParentID, -1, "Sql"));

      if(updateType == BusinessBaseUpdateType.Insert)
      {
        List.Add(ConnectionFactory.GetParameter("@CreatedByPersonID", this.mCreatedByPersonID, -1, "Sql"));
        List.Add(ConnectionFactory.GetParameter("@DateCreated", this.mDateCreated.DBValue, null, "Sql"));
      }

      List.Add(ConnectionFactory.GetParameter("@IsVisible", this.mIsVisible, null, "Sql"));

      return (IDataParameter[])List.ToArray(typeof(IDataParameter));
    }

    protected override void CopyValuesTo(BacchusBusinessBase dbObj)
    {
      base.CopyValuesTo(dbObj);

      // If dbObj is not a CompetencyStatus, only the base values are copied and the colour stays
      // as it is.
      CompetencyStatus source = dbObj as CompetencyStatus;
      if(source != null)
        this.mColor = source.Color;
    }
    #endregion
  }
}
