/*
 * Holds the child collection of levels for one competency template. It is either empty for a new
 * template or fetched through the session by the parent's ID. The fetch names a stored procedure
 * that selects levels by template ID, and each row becomes a level read by column name.
 * IsDuplicateLevel is the shared check that the levels use to enforce a unique LevelID.
 */
using System;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.People
{
  [Serializable] 
  public class CompetencyTemplateLevelsCollection : BacchusBusinessCollectionBase2
  {
    #region Constructors
    private CompetencyTemplateLevelsCollection()
    {
    }
    #endregion

    #region Properties
    public CompetencyTemplateLevel this[int index]
    {
      get{ return List[index] as CompetencyTemplateLevel;}
    }
    #endregion

    #region Accessors
    public void Add(CompetencyTemplateLevel item)
    {
      this.AddItem(item);
    }

    /// <summary>
    /// Creates a level with a new ID, adds it, and returns it so the caller can set its LevelID.
    /// </summary>
    public CompetencyTemplateLevel AddNewCompetencyTemplateLevel()
    {
      CompetencyTemplateLevel Item = CompetencyTemplateLevel.NewCompetencyTemplateLevel();
      this.Add(Item);
      return Item;
    }

    public void Remove(CompetencyTemplateLevel item)
    {
      this.RemoveItem(item);
    }
    #endregion

    #region Creation
    internal static CompetencyTemplateLevelsCollection NewCompetencyTemplateLevelsCollection()
    {
      return new CompetencyTemplateLevelsCollection();	
    }
    
    /// <summary>
    /// Fetches by the parent's ID. The parent must already have its ID set before the call.
    /// </summary>
    internal static CompetencyTemplateLevelsCollection GetCompetencyTemplateLevelsCollection(CompetencyTemplate parent)
    {
      return Session2.Instance().GetList(new DefaultCriteria(parent.ID, typeof(CompetencyTemplateLevelsCollection))) as CompetencyTemplateLevelsCollection;
    }
    #endregion

    #region Base Overrides
    protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
    {
      return CompetencyTemplateLevel.GetCompetencyTemplateLevel(reader);
    }
    #endregion

    #region Overrides

    protected override string FetchSprocName
    {
      get{return "SelectCompetencyTemplateLevelsByCompetencyTemplateIDOnCompetencyTemplateID";}
    }
    #endregion

    #region Misc
    /// <summary>
    /// Returns true when another item, one with a different ID, has the same LevelID. Example:
    /// items with IDs 10 and 11 both at LevelID 3 give true when item 10 is checked. A lone item at
    /// LevelID 3 gives false.
    /// </summary>
    internal bool IsDuplicateLevel(CompetencyTemplateLevel level)
    {
      foreach(CompetencyTemplateLevel TmpLevel in this.List)
        if(TmpLevel.LevelID == level.LevelID && TmpLevel.ID != level.ID)
          return true;

      return false;
    }
    #endregion
  }
}
