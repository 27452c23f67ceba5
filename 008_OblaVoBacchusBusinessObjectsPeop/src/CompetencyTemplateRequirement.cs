/*
 * Holds one requirement under a competency template level, built on the shared requirement base
 * and marked as a child. It can start empty, be seeded from an existing requirement, be seeded
 * from a training event template's ID and title, or be read by column name. The level it belongs
 * to is read from the CompetencyTemplateLevelID column. The level ID is added as the last save
 * parameter. Its uniqueness rule is checked twice: against sibling requirements on the client, and
 * against the server copy of the parent level.
 */
using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.TrainingCommon;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;

namespace OblaVo.Bacchus.BusinessObjects.People
{
	[Serializable]
	public class CompetencyTemplateRequirement : RequirementBase
	{
    #region Constructors
    private CompetencyTemplateRequirement()
    {
      base.MarkAsChild();
    }

    private CompetencyTemplateRequirement(int ID) : this()
    {
      base.SetID(ID);
    }

    /// <summary>
    /// Chains through the ID constructor to the parameterless one, so the object is a child with a
    /// new ID before the template's ID and title are copied.
    /// </summary>
    private CompetencyTemplateRequirement(TrainingEventTemplate template) : this(Session2.NewID)
    {
      this.mEventTemplateID = template.ID;
      this.mTitle           = template.Title;
    }
    #endregion

    #region Creation
    internal static CompetencyTemplateRequirement NewCompetencyTemplateRequirement()
    {
      return new CompetencyTemplateRequirement(Session2.NewID);
    }

    /// <summary>
    /// The new requirement gets a fresh ID, and the existing requirement is handed to CopyValuesTo.
    /// In the CopyValuesTo overrides shown, the argument is the source.
    /// </summary>
    internal static CompetencyTemplateRequirement NewCompetencyTemplateRequirement(RequirementBase existing)
    {
      CompetencyTemplateRequirement Tmp = new CompetencyTemplateRequirement(Session2.NewID);
      Tmp.CopyValuesTo(existing);
      return Tmp;
    }

    internal static CompetencyTemplateRequirement NewCompetencyTemplateRequirement(TrainingEventTemplate template)
    {
      return new CompetencyTemplateRequirement(template);
    }

    internal static CompetencyTemplateRequirement GetCompetencyTemplateRequirement(SafeDataReader reader)
    {
      CompetencyTemplateRequirement TmpCompetencyTemplateRequirement = new CompetencyTemplateRequirement();
      TmpCompetencyTemplateRequirement.Fetch(reader, true);
      return TmpCompetencyTemplateRequirement;
    }
    #endregion

    #region Base Overrides

    protected override void FetchViaColumnNames(SafeDataReader reader)
    {
      // The base reads the shared requirement columns first. Only the parent level ID is added
      // here.
      base.FetchViaColumnNames (reader);

      base.SetParentID(reader.GetInt32("CompetencyTemplateLevelID"));
    }

    protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
    {
      if(updateType == BusinessBaseUpdateType.Delete)
        return base.GetParametersCollection(updateType);

      // The level ID is added after all the base parameters, so it is always the last parameter
      // for an insert or modify.
      ArrayList List = new ArrayList(base.GetParametersCollection(updateType));

      List.Add(ConnectionFactory.GetParameter("@CompetencyTemplateLevelID", this.ParentID, -1, "Sql"));

      return (IDataParameter[])List.ToArray(typeof(IDataParameter));
    }

    /// <summary>
    /// Finds the server copy of this requirement by ID inside the parent level's Requirements.
    /// </summary>
    protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
    {
      if(parentServerObject != null)
        return (parentServerObject as CompetencyTemplateLevel).Requirements.ItemByID(this.ID);

      return null;
    }

    protected override void CheckSimpleRules()
    {
      this.CheckUniqueRequirementRule(this.Parent as CompetencyTemplateRequirementsCollection);

      base.CheckSimpleRules ();
    }

    protected override void CheckDelayedRules(BacchusBusinessBase serverState, BacchusBusinessBase parentServerState)
    {
      if(parentServerState != null)
        this.CheckUniqueRequirementRule((parentServerState as CompetencyTemplateLevel).Requirements);

      base.CheckDelayedRules (serverState, parentServerState);
    }

    private void CheckUniqueRequirementRule(CompetencyTemplateRequirementsCollection requirements)
    {
      // A duplicate is reported against the Title property.
      if(requirements.IsDuplicateRequirement(this))
        this.BrokenRules.Assert("RequirementNotUnique", Strings.GetResourceString("SCompetencyTemplateRequirementNotUnique"), "Title",true);
    }
    #endregion
  }
}
