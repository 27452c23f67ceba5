/*
 * Re-saves every occurrence incident template with its name trimmed of trailing whitespace, and
 * tallies successes and failures.
 */
using System;
using System.Linq;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Templates;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  public class OccurrenceIncidentTemplateConvertor
  {
    private readonly OccurrenceIncidentTemplatesList _templatesList;
    private readonly ILogger _logger;

    public OccurrenceIncidentTemplateConvertor(ILogger logger)
    {
      _logger = logger;
      _templatesList = OccurrenceIncidentTemplatesList.GetOccurrenceIncidentTemplatesList();
    }

    public int GetCount()
    {
      return _templatesList.Count;
    }

    public ConversionResults Convert()
    {
      ConversionResults result = new ConversionResults();
      foreach (var template in _templatesList)
      {
        var newTemplate = OccurrenceIncidentTemplate.GetOccurrenceIncidentTemplate(template.ID);
        try
        {
          // The name is set twice: first to a value that differs from the loaded name, then to
          // that name with trailing whitespace removed; for "Spill  " the final value is "Spill".
          newTemplate.Name = template.Name + " ";
          newTemplate.Name = template.Name.TrimEnd();
          newTemplate.Save();
          result.Converted++;
        }
        catch (Exception ex)
        {
          result.Failed++;
          // A failed template is logged and skipped; the loop goes on with the next one.
          _logger.Append("Occurrence Incident Template with ID '" + newTemplate.ID + "' and Name '" +
                          template.Name + "' failed, " + ex.Message);
        }
      }
      return result;
    }
  }
}
