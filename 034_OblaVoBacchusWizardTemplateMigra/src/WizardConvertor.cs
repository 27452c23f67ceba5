/*
 * Migrates wizard templates from the legacy data held in each old template's WizardData into the
 * current wizard template objects with the same ID. Convert walks the old list loaded in the
 * constructor and skips templates without WizardData. For the rest it copies the intro and finish
 * text, pages, fields and default values before saving, and it counts and logs each exception as a
 * failure. GetCount reads the current template list instead and counts the templates that have no
 * pages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Filters.Conditions;
using Csla;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  public class WizardConvertor
  {
    private readonly ILogger _logger;
    /// <summary>
    /// Loaded once in the constructor; Convert iterates this snapshot, so templates added later are
    /// not converted.
    /// </summary>
    private WizardTemplatesList _oldWizardTemplatesList;

    public WizardConvertor(ILogger logger)
    {
      _oldWizardTemplatesList = WizardTemplatesList.GetWizardTemplatesList();
      _logger = logger;
    }

    public int GetCount()
    {
      int count = 0;

      // The list is fetched anew on each call and is the current list, not
      // _oldWizardTemplatesList, so this count can differ from Converted plus Failed.
      foreach (BusinessObjects.Common.Wizards.WizardTemplate wt in
        (ICollection)BusinessObjects.Common.Wizards.WizardTemplatesList.GetWizardTemplatesList())
      {
        if (wt.Pages.Count == 0)
        {
          count++;
        }
      }

      return count;
    }

    public ConversionResults Convert()
    {
      ConversionResults result = new ConversionResults();

      foreach (WizardTemplate oldTemplate in _oldWizardTemplatesList)
      {
        try
        {
          // Templates without legacy WizardData are neither converted nor failed, so they appear
          // in neither tally.
          if (oldTemplate.WizardData != null)
          {
            ToNewWizardTemplate(oldTemplate);
            result.Converted++;
          }
        }
        catch (Exception ex)
        {
          result.Failed++;
          _logger.Append("Wizard with ID '" + oldTemplate.ID + "' and Name '" + oldTemplate.Name + "' failed, " + ex.Message);
        }
      }
      return result;
    }

    /// <summary>
    /// Converts an old <see cref="WizardTemplate"/> to a new <see cref="BusinessObjects.Common.Wizards.WizardTemplate"/>.
    /// </summary>
    /// <param name="oldWizardTemplate"></param>
    /// <returns></returns>
    private BusinessObjects.Common.Wizards.WizardTemplate ToNewWizardTemplate(WizardTemplate oldWizardTemplate)
    {
      BusinessObjects.Common.Wizards.WizardTemplate newWizardTemplate = BusinessObjects.Common.Wizards.WizardTemplate.GetWizardTemplate(oldWizardTemplate.ID);
      newWizardTemplate.IntroText = oldWizardTemplate.WizardData.IntroText;
      newWizardTemplate.FinishText = oldWizardTemplate.WizardData.FinishText;

      // Pages are built only when the current template has none, so a template that already has
      // pages keeps them; the intro and finish text are overwritten either way.
      if (newWizardTemplate.Pages.Count == 0)
      {
        newWizardTemplate.Pages = ToNewWizardPageDefinitionCollection(oldWizardTemplate.WizardData.Pages);
      }

      // The person list is loaded once per template and used only to check OwnerPersonID defaults.
      PersonLookupList personLookupList = PersonLookupList.GetPersonLookupList(new SimpleCondition());

      foreach (WizardFieldDefinition oldFieldDefinition in oldWizardTemplate.WizardData.DefaultValueFields)
      {
        // Every default value field goes onto the first page, after the fields that page already
        // holds.
        BusinessObjects.Common.Wizards.WizardPageDefinition firstPage = newWizardTemplate.Pages.GetPage(0);
        if (oldFieldDefinition.FieldName.Equals("OwnerPersonID"))
        {
          // The cast throws if the default value is not a boxed int, and the exception reaches
          // Convert and counts the template as failed. An OwnerPersonID whose person is not in the
          // lookup list is dropped without logging.
          var personId = (int)oldFieldDefinition.DefaultValue;
          if (personLookupList.ROPersonByID(personId) != null)
          {
            firstPage.Fields.Add(ToNewFieldDefinition(oldFieldDefinition));
          }
        }
        else
        {
          firstPage.Fields.Add(ToNewFieldDefinition(oldFieldDefinition));
        }
      }
      // The dirty flag is set before Save whether or not any copied value changed.
      newWizardTemplate.MarkDirty();
      newWizardTemplate.Save();
      return newWizardTemplate;
    }

    /// <summary>
    /// Converts an old <see cref="WizardPageDefinitionCollection"/> into a new <see cref="BusinessObjects.Common.Wizards.WizardPageDefinitionCollection"/>.
    /// </summary>
    /// <param name="wizardPageDefinitionCollection"></param>
    /// <returns></returns>
    private BusinessObjects.Common.Wizards.WizardPageDefinitionCollection ToNewWizardPageDefinitionCollection(
      WizardPageDefinitionCollection wizardPageDefinitionCollection)
    {
      BusinessObjects.Common.Wizards.WizardPageDefinitionCollection pageDefinitionCollection =
        BusinessObjects.Common.Wizards.WizardPageDefinitionCollection.NewWizardPageDefinitionCollection();

      foreach (WizardPageDefinition oldPageDefinition in wizardPageDefinitionCollection)
      {
        BusinessObjects.Common.Wizards.WizardPageDefinition newPageDefinition =
          BusinessObjects.Common.Wizards.WizardPageDefinition.NewWizardPageDefinition();
        newPageDefinition.Title = oldPageDefinition.Title;
        newPageDefinition.TitleDescription = oldPageDefinition.TitleDescription;
        newPageDefinition.PageNumber = oldPageDefinition.PageNumber;
        ToNewWizardFieldDefinitionCollection(newPageDefinition.Fields, oldPageDefinition);
        pageDefinitionCollection.Add(newPageDefinition);
      }

      return pageDefinitionCollection;
    }

    /// <summary>
    /// Converts an old <see cref="WizardPageDefinition"/> to a new <see cref="BusinessObjects.Common.Wizards.WizardPageDefinition"/>.
    /// </summary>
    /// <param name="newCollection"></param>
    /// <param name="wizardPageDefinition"></param>
    private void ToNewWizardFieldDefinitionCollection(BusinessObjects.Common.Wizards.WizardFieldDefinitionCollection newCollection,
                                                      WizardPageDefinition wizardPageDefinition)
    {
      // The target is emptied first, so the page ends up with exactly the legacy page's fields, in
      // their enumeration order.
      newCollection.Clear();

      foreach (WizardFieldDefinition oldFieldDefinition in wizardPageDefinition.Fields)
      {
        BusinessObjects.Common.Wizards.WizardFieldDefinition newFieldDefinition = ToNewFieldDefinition(oldFieldDefinition);
        newCollection.Add(newFieldDefinition);
      }
    }

    /// <summary>
    /// Converts an old <see cref="WizardFieldDefinition"/> to a new <see cref="BusinessObjects.Common.Wizards.WizardFieldDefinition"/>.
    /// </summary>
    /// <param name="oldFieldDefinition"></param>
    /// <returns></returns>
    private BusinessObjects.Common.Wizards.WizardFieldDefinition ToNewFieldDefinition(WizardFieldDefinition oldFieldDefinition)
    {
      BusinessObjects.Common.Wizards.WizardFieldDefinition newFieldDefinition =
        BusinessObjects.Common.Wizards.WizardFieldDefinition.NewWizardFieldDefinition();
      newFieldDefinition.FieldName = oldFieldDefinition.FieldName;
      newFieldDefinition.Required = oldFieldDefinition.Required;
      newFieldDefinition.Context = oldFieldDefinition.Context;
      // DefaultValue is assigned as the same object, with no conversion of its type.
      newFieldDefinition.DefaultValue = oldFieldDefinition.DefaultValue;
      return newFieldDefinition;
    }
  }
}
