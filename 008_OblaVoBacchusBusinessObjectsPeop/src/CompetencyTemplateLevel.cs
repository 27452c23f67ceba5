/*
 * Holds one level of a competency template as a child object. It stores a parent template ID, a
 * LevelID, a level name and its own requirements collection. Fetch always reads by column name,
 * then loads the requirements if viewing is allowed. Simple rules check that the LevelID is set
 * and is unique among its sibling levels. Delayed rules repeat the uniqueness check against the
 * template's levels on the server side. On save, only the parent ID and the LevelID are written,
 * and then the requirements update with this level as their parent.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;
using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable]
  public class CompetencyTemplateLevel : BacchusBusinessBase2
	{
    #region Fields
    private int mLevelID         = -1;
    private string mLevelName    = string.Empty;
    private string mCompetencyTemplateName   = string.Empty; 
    
    /// <summary>
    /// Starts empty so Requirements is never null. FetchChildren replaces it after a fetch.
    /// </summary>
    [AutoDispose]
    [AutoObserve]
    private CompetencyTemplateRequirementsCollection mRequirements = CompetencyTemplateRequirementsCollection.NewCompetencyTemplateRequirementsCollection();
    #endregion

    #region Constructors
    private CompetencyTemplateLevel()
    {
      base.MarkAsChild();
      base.RegisterToObjects();
    }

    /// <summary>
    /// Chains to the parameterless constructor, so a new level is also marked as a child and
    /// registered before its ID is set.
    /// </summary>
    private CompetencyTemplateLevel(int ID) : this()
    {
      base.SetID(ID);
    }
    #endregion

    #region Properties

    public CompetencyTemplateRequirementsCollection Requirements
    {
      get{return this.mRequirements;}
    }

    /// <summary>
    /// The setter does not call MarkDirtyNotify, and GetParametersCollection does not send this
    /// value.
    /// </summary>
    public string LevelName
    {
      get{return this.mLevelName;}
      set{this.mLevelName = value;}
    }

    public string CompetencyTemplateName
    {
      get{return this.mCompetencyTemplateName;}
    }

    public int LevelID
    {
      get{return this.mLevelID;}
      set
      {
        if(value != this.mLevelID)
        {
          this.mLevelID = value;
          this.MarkDirtyNotify("LevelID",this.mLevelID,string.Empty);
        }
      }
    }
    #endregion

    #region Creation
    internal static CompetencyTemplateLevel NewCompetencyTemplateLevel()
    {
      return new CompetencyTemplateLevel(Session2.NewID);
    }

    /// <summary>
    /// Reads by column name. Fetch ignores the flag and always uses names.
    /// </summary>
    internal static CompetencyTemplateLevel GetCompetencyTemplateLevel(SafeDataReader reader)
    {
      CompetencyTemplateLevel TmpCompetencyTemplateLevel = new CompetencyTemplateLevel();
      TmpCompetencyTemplateLevel.Fetch(reader, true);
      return TmpCompetencyTemplateLevel;
    }
    #endregion

    #region Base Overrides
    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      this.SetID(reader.GetInt32("ID"));
      // The parent is the CompetencyTemplate ID. It is sent back as @CompetencyTemplateID on save.
      this.SetParentID(reader.GetInt32("CompetencyTemplateID"));
      this.mLevelID = reader.GetInt32("LevelID");
      this.mLevelName = reader.GetString("LevelName");

      this.AfterFetch();

      if(this.mCanView)
        this.FetchChildren();
    }

    private void FetchChildren()
    {
      this.mRequirements = CompetencyTemplateRequirementsCollection.GetCompetencyTemplateRequirementsCollection(this);
      this.RegisterToObjects();
    }

    /// <summary>
    /// The base copy is not called, so only LevelID and LevelName are taken from the source level.
    /// </summary>
    protected override void CopyValuesTo(BacchusBusinessBase dbObj)
    {
      CompetencyTemplateLevel source = dbObj as CompetencyTemplateLevel;
      if(source != null)
      {
        this.mLevelID   = source.LevelID;
        this.mLevelName = source.LevelName;
      }
    }

    /// <summary>
    /// Finds the server copy of this level by its own ID inside the parent template's Levels.
    /// </summary>
    protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
    {
      if(parentServerObject != null)
        return (parentServerObject as CompetencyTemplate).Levels.ItemByID(this.ID);

      return null;
    }

    protected override void ApplySecurity()
    {
      base.ApplySecurity ();
      // This is set after base.ApplySecurity, so viewing is always allowed, whatever the base
      // decided.
      this.mCanView = true;
    }

    protected override void CheckSimpleRules()
    {
      this.MandatoryCheck(this.mLevelID, "LevelID");
      // Checks the LevelID against the siblings in the owning collection on the client.
      this.CheckUniqueLevelRule(this.Parent as CompetencyTemplateLevelsCollection);

      base.CheckSimpleRules ();
    }

    protected override void CheckDelayedRules(BacchusBusinessBase serverState, BacchusBusinessBase parentServerState)
    {
      // Repeats the uniqueness check against the levels of the server-side template when one is
      // given.
      if(parentServerState != null)
        this.CheckUniqueLevelRule((parentServerState as CompetencyTemplate).Levels);

      base.CheckDelayedRules (serverState, parentServerState);
    }

    private void CheckUniqueLevelRule(CompetencyTemplateLevelsCollection collection)
    {
      // IsDuplicateLevel skips this same ID, so the level never clashes with itself.
      if(collection.IsDuplicateLevel(this))
        this.BrokenRules.Assert("LevelNotUnique", Strings.GetResourceString("SCompetencyTemplateLevelNotUnique"), "LevelID",true);
    }

    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
      // Requirements are saved after the level, with this level as their parent. They send its ID
      // as @CompetencyTemplateLevelID.
      if(this.mRequirements != null)
        this.mRequirements.Update(this, args);
    }

    protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      if(updateType == BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);

      ArrayList List = new ArrayList();


      if(updateType == BusinessBaseUpdateType.Modify)
        List.Add(ConnectionFactory.GetParameter("@ID", this.ID, -1, "Sql"));

      List.Add(ConnectionFactory.GetParameter("@CompetencyTemplateID", this.ParentID, -1, "Sql"));
      List.Add(ConnectionFactory.GetParameter("@LevelID", this.mLevelID, -1, "Sql"));

      return (IDataParameter[])List.ToArray(typeof(IDataParameter));
    }

    /// <summary>
    /// Returns true when this level's LevelID differs from the other level's LevelID.
    /// </summary>
    protected override bool AlwaysCopyTo(BacchusBusinessBase dbObj)
    {
      return this.LevelID != (dbObj as CompetencyTemplateLevel).LevelID;
    }

    // A child level: nothing is reloaded after an update.
    protected override void ReFetch()
    {
    }
    #endregion
  }
}
