using System;
using System.ComponentModel;
using System.Threading;
using OblaVo.Bacchus.CommonTypes;
using OblaVo.Bacchus.Core.Versioning;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  /// <summary>
  /// Plain stand-in of the migrator's shell, which is not in the repository: builds the application,
  /// checks the data portal when one is configured, then converts the wizard, CAPA and occurrence
  /// incident templates in turn and prints the totals and the log of failed templates.
  /// </summary>
  public static class Program
  {
    public static int Main()
    {
      ApplicationBuilder builder = ApplicationBuilder.Instance;
      if (builder.RemoteConnectionRequired)
      {
        Exception error = null;
        ManualResetEvent done = new ManualResetEvent(false);
        builder.DataPortalValidator.PortalValidationComplete += delegate(object sender, RunWorkerCompletedEventArgs e) { error = e.Error; done.Set(); };
        builder.DataPortalValidator.FindValidPortal(new ApplicationVersionInfo(string.Empty, VersionInfo.GetCurrent(), string.Empty, string.Empty, string.Empty));
        done.WaitOne();
        if (error != null)
        {
          Console.Error.WriteLine(error.Message);
          return 1;
        }
      }

      Logger logger = new Logger();
      try
      {
        WizardConvertor wizards = new WizardConvertor(logger);
        Report("Wizard templates", wizards.GetCount(), wizards.Convert());
        IncidentTemplateConvertor incidents = new IncidentTemplateConvertor(logger);
        Report("CAPA templates", incidents.GetCount(), incidents.Convert());
        OccurrenceIncidentTemplateConvertor occurrences = new OccurrenceIncidentTemplateConvertor(logger);
        Report("Occurrence incident templates", occurrences.GetCount(), occurrences.Convert());
        return 0;
      }
      catch (Exception ex)
      {
        Console.Error.WriteLine(ex);
        return 1;
      }
      finally
      {
        Console.Write(logger.ToString());
        builder.Dispose();
      }
    }

    private static void Report(string templates, int count, ConversionResults results)
    {
      Console.WriteLine("{0} ({1}): {2} converted, {3} failed", templates, count, results.Converted, results.Failed);
    }
  }
}
