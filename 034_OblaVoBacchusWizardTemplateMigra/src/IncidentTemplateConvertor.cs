/*
 * Copies the stages and stage actions of legacy incident templates into the current incident
 * templates that share their IDs, then saves each one. The constructor loads the current template
 * list and, for each entry, fetches the legacy template with the same ID, so both sets are in
 * memory before Convert runs. Convert walks the current list again and reloads each template by
 * ID. It appends copies of the legacy stages and counts each save as converted or failed, writing
 * a line to the logger for every failure.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraPrinting.Native;
using OblaVo.Bacchus.BusinessObjects.Incidents.LegacyTemplate;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  public class IncidentTemplateConvertor
  {
    private readonly BusinessObjects.Incidents.IncidentTemplateList mNewTemplates;
    /// <summary>
    /// Filled in the constructor with one legacy template per current template; Convert finds them
    /// by ID, not by position.
    /// </summary>
    private readonly List<IncidentTemplate> mOldTemplates;
    private readonly ILogger _logger;

    public IncidentTemplateConvertor(ILogger logger)
    {
      mOldTemplates = new List<IncidentTemplate>();
      mNewTemplates = BusinessObjects.Incidents.IncidentTemplateList.GetIncidentTemplateList();
      // A legacy template is fetched for every current template ID; if any fetch throws, the
      // constructor fails and no converter is created.
      mNewTemplates.OfType<BusinessObjects.Incidents.IncidentTemplate>().ForEach(template => mOldTemplates.Add(IncidentTemplate.GetIncidentTemplate(template.ID)));
      _logger = logger;
    }

    public int GetCount()
    {
      // Counts the current templates loaded at construction, which is the number Convert attempts,
      // successes and failures together.
      return mNewTemplates.Count;
    }

    public ConversionResults Convert()
    {
      ConversionResults result = new ConversionResults();

      mNewTemplates.OfType<BusinessObjects.Incidents.IncidentTemplate>().ForEach(template =>
                                                                   {
                                                                     // A fresh copy is fetched for each template instead
                                                                     // of editing the list item; this fetch sits outside
                                                                     // the try, so an exception here is not counted as
                                                                     // Failed and leaves Convert.
                                                                     var newTemplate = BusinessObjects.Incidents.IncidentTemplate.GetIncidentTemplate
                                                                       (template.ID);
                                                                     try
                                                                     {
                                                                       CopyStages(
                                                                         mOldTemplates.Single(
                                                                           t => t.ID.Equals(template.ID)), newTemplate);
                                                                       newTemplate.Save();
                                                                       result.Converted++;
                                                                     }
                                                                     catch (System.Exception ex)
                                                                     {
                                                                       result.Failed++;
                                                                       // One log line per failed template with its ID, name
                                                                       // and exception message; the run carries on with the
                                                                       // next template.
                                                                       _logger.Append("CAPA Template with ID '" + newTemplate.ID + "' and Name '" +
                                                                                      template.Name + "' failed, " + ex.Message);
                                                                     }
                                                                   });
      return result;
    }

    private void CopyStages(IncidentTemplate oldTemplate, BusinessObjects.Incidents.IncidentTemplate newTemplate)
    {
      // New stages are appended after any the current template already holds, so its existing
      // stages are kept.
      oldTemplate.Stages.OfType<IncidentTemplateStage>().ForEach(oldStage =>
                                    {
                                      var newStage = BusinessObjects.Incidents.IncidentTemplateStage.NewIncidentTemplateStage();
                                      newStage.OwnerPersonID = oldStage.OwnerPersonID;
                                      newStage.TargetDuration = oldStage.TargetDuration;
                                      newStage.StageTypeID = oldStage.StageTypeID;
                                      newStage.ShowActionsWhenEmpty = oldStage.ShowActionsWhenEmpty;
                                      newStage.Details = oldStage.Details;
                                      newStage.WorkflowOrder = oldStage.WorkflowOrder;
                                      newStage.SortOrder = oldStage.SortOrder;
                                      CopyActions(oldStage, newStage);
                                      newTemplate.Stages.Add(newStage);
                                    });
    }

    private void CopyActions(IncidentTemplateStage oldStage, BusinessObjects.Incidents.IncidentTemplateStage newStage)
    {
      // Actions get the same treatment, one level down: each legacy action becomes a new action
      // added to the matching new stage.
      oldStage.Actions.OfType<IncidentTemplateStageAction>().ForEach(oldAction =>
                                                                     {
                                                                       var newAction = BusinessObjects.Incidents.IncidentTemplateStageAction.
                                                                         NewIncidentTemplateStageAction();
                                                                       newAction.Details = oldAction.Details;
                                                                       newAction.OwnerPersonID = oldAction.OwnerPersonID;
                                                                       newAction.SortOrder = oldAction.SortOrder;
                                                                       newAction.TargetDuration = oldAction.TargetDuration;
                                                                       newStage.Actions.Add(newAction);
                                                                     });
    }
  }
}
