/*
 * Holds a competency template: a title, a description, a version stamp and a collection of levels
 * that own their requirements. Fetch fills the fields by column name or by position. It then runs
 * AfterFetch and loads the levels only when viewing is allowed. On save, the base write runs, an
 * "Added" event is recorded, and the levels collection updates itself with this template as
 * parent. Before saving, a delayed rule asks the database whether another template has the same
 * title. As ICachable, it takes in cached values or publishes a deletion, and it can reload itself
 * through the session.
 */
using System;
using System.Data;
using System.Collections;
using System.ComponentModel;

using CSLA;
using CSLA.Data;
using CSLA.Core;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.CSLAUtils.Session;
using OblaVo.QueryBuilder;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.People
{
  [Serializable]
  public class CompetencyTemplate : CompetencyBase, ICachable
  {
    /// <summary>
    /// Starts as an empty collection so Levels is never null before a fetch. FetchChildren replaces
    /// it with the stored levels.
    /// </summary>
    [AutoObserve]
    [AutoDispose]
    private CompetencyTemplateLevelsCollection mLevels = CompetencyTemplateLevelsCollection.NewCompetencyTemplateLevelsCollection();

    #region Constructors
    private CompetencyTemplate()
    {
      base.RegisterToObjects();
    }

   /// <summary>
   /// This constructor does not chain to the parameterless one, so RegisterToObjects is not called
   /// here.
   /// </summary>
   private CompetencyTemplate(int ID)
    {
      base.SetID(ID);
    }
    #endregion

    #region Properties
    public CompetencyTemplateLevelsCollection Levels
    {
      get{return this.mLevels;}
    }
    #endregion

    #region Creation
    public static CompetencyTemplate NewCompetencyTemplate()
    {
      return new CompetencyTemplate(Session2.NewID);
    }

    public static CompetencyTemplate GetCompetencyTemplate(int ID)
    {
      return Session2.Instance().GetObject(new DefaultCriteria(ID, typeof(CompetencyTemplate))) as CompetencyTemplate;
    }

    internal static CompetencyTemplate GetCompetencyTemplate(SafeDataReader reader)
    {
      CompetencyTemplate Tmp = new CompetencyTemplate();
      Tmp.Fetch(reader, false);
      return Tmp;
    }
    #endregion

    #region GetSelectProperties
    public static FieldCollection GetSelectProperties()
    {
      return GetPropertiesForType(typeof(CompetencyTemplate).Name);
    }

    /// <summary>
    /// The four fields are listed in order (ID, Title, Description, Version). FetchViaIndex reads
    /// them at positions 0 to 3.
    /// </summary>
    protected static FieldCollection GetPropertiesForType(string typeName)
    {
      FieldCollection properties = new FieldCollection();

      properties.Add(new Field(string.Format("{0}.ID", typeName)));
      properties.Add(new Field(string.Format("{0}.Title", typeName)));
      properties.Add(new Field(string.Format("{0}.Description", typeName)));
      properties.Add(new Field(string.Format("{0}.Version", typeName)));
      return properties;
    }
    #endregion

    #region Base Overrides
    protected override void Fetch(SafeDataReader reader, bool textBased)
    {
      if(textBased)
        this.FetchViaColumnNames(reader);
      else
        this.FetchViaIndex(reader);

      this.AfterFetch();
      
      // mCanView is set by ApplySecurity, presumably during AfterFetch. When it is false, the
      // levels stay as the empty collection.
      if(this.mCanView)
        this.FetchChildren();
    }

    protected override void FetchViaColumnNames(SafeDataReader reader)
    {
      this.SetID(reader.GetInt32("ID"));
      this.mTitle       = reader.GetString("Title");
      this.mDescription = reader.GetString("Description");
      // Copies 8 bytes of the row version into VersionString, starting at offset 0.
      reader.GetBytes("Version",0,this.VersionString,0,8);
    }

    protected override void FetchViaIndex(SafeDataReader reader)
    {
      this.SetID(reader.GetInt32(0));
      this.mTitle        = reader.GetString(1);
      this.mDescription  = reader.GetString(2);
      reader.GetBytes(3,0,this.VersionString,0,8);
    }

    private void FetchChildren()
    {
      // Replaces the field with the fetched collection and then registers again, so the new
      // collection is the one being observed.
      this.mLevels = CompetencyTemplateLevelsCollection.GetCompetencyTemplateLevelsCollection(this);
      this.RegisterToObjects();
    }

    protected override void ApplySecurity()
    {
      // This is set before base.ApplySecurity, so the base runs afterwards and can still change
      // it.
      this.mCanView = true;

      base.ApplySecurity();
    }
    
    protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
    {
      base.DoInsertUpdate(helper, args);

      // The "Added" event is recorded under the type name after the base write.
      args.AddEvent(typeof(CompetencyTemplate).Name,"Added");
    }
    
    protected override void DoUpdateChildCollections(UpdateEventArgs args)
    {
      // Levels are saved with this template passed as their parent. Each level sends that
      // template's ID as @CompetencyTemplateID.
      if(this.mLevels != null)
        this.mLevels.Update(this, args);
    }

    protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      if(updateType == BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);

      // Takes the base parameters for insert or modify and drops the last one. Whatever the base
      // appends last is never sent for a template.
      ArrayList List = new ArrayList(base.GetParametersCollection(updateType));

      List.RemoveAt(List.Count -1 );		

      return (IDataParameter[])List.ToArray(typeof(IDataParameter));
    }

    protected override void CheckDelayedRules()
    {
      // The last argument is the database check below, so the title rule is raised only when
      // another template already uses the title.
      this.BrokenRules.Assert("TitleNotUnique", Strings.GetResourceString("SCompetencyTemplateTitleNotUnique"),
        "Title",this.IsTitleDuplicate());

      base.CheckDelayedRules();
    }

    private bool IsTitleDuplicate()
    {
      // Matches rows with the same title and a different ID, so the template never counts itself.
      // Example: saving ID 5 titled "Welding" while ID 9 is also "Welding" gives a count of 1,
      // which is a duplicate.
      CompoundCondition Conditions = new CompoundCondition(new Condition[]{
        new SimpleCondition("CompetencyTemplate.Title",Operator.Equal,this.mTitle),
        new SimpleCondition("CompetencyTemplate.ID",Operator.NotEqual,this.ID)});

      RecordsCount TmpCount = RecordsCount.GetRecordsCount(Conditions,"CompetencyTemplate");
      
      return TmpCount.Count > 0;
    }
    #endregion

    #region ICachable Members

    public void ApplyValues(BusinessBase obj)
    {
      // Values from an object of another type are ignored.
      if( !(this.GetType().Equals(obj.GetType()))) return;

      CompetencyTemplate tmpObj = obj as CompetencyTemplate;

      // A negative ID on the incoming object is taken as a deletion. A "Deleted" message goes out
      // on the channel named after the type, and no values are copied.
      if(tmpObj.ID < 0)		
      {
		  this.PublishToChannel(obj.GetType().Name,"Deleted",this);
		  return;
      }

      this.CopyTo(tmpObj);
    }

    public BusinessBase Refresh()
    {
      return Session2.Instance().GetObject(this.NewCriteria()) as BusinessBase;
    }

    #endregion

    #region SecurableObjectBase Members

    protected override SecurableObjectType ObjectType
    {
      get { return SecurableObjectType.CompetencyTemplate; }
    }

    protected override ModuleKey Module
    {
      get { return ModuleKey.People; }
    }
    #endregion
  }
}
