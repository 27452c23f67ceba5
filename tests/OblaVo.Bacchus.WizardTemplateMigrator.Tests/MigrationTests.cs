using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using CSLA.Data;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.CommonTypes;
using OblaVo.Bacchus.Core.Versioning;
using OblaVo.CSLAUtils.SessionExceptions;
using Xunit;
using Legacy = OblaVo.Bacchus.BusinessObjects.Incidents.LegacyTemplate;
using Incidents = OblaVo.Bacchus.BusinessObjects.Incidents;
using Bacchus.Tests;
using OblaVo.Bacchus.Server;

namespace OblaVo.Bacchus.WizardTemplateMigrator.Tests
{
  /// <summary>
  /// The migration run as its start runs it, against the application server stand-in; what reaches the
  /// database ends at the connection to SQL Server on localhost.
  /// </summary>
  public class MigrationTests
  {
    /// <summary>
    /// Published is cleared for every test, so the logged SQL error that is read belongs to this
    /// test.
    /// </summary>
    public MigrationTests()
    {
      StandIn.Start();
      ServerLog.Published.Clear();
    }

    private static string LoggedSqlStack()
      => ServerLog.Published.Select(x => x.GetBaseException()).OfType<SqlException>().First().StackTrace;

    private static T WithFields<T>(params object[] nameValues)
    {
      // The constructor is skipped, and only the named fields are set. Arguments come in
      // name/value pairs. GetField finds only fields declared on T, and a wrong name fails with a
      // null reference.
      object o = FormatterServices.GetUninitializedObject(typeof(T));
      for (int i = 0; i < nameValues.Length; i += 2)
        typeof(T).GetField((string)nameValues[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, nameValues[i + 1]);
      return (T)o;
    }

    [Fact]
    public void Migration_ReadsTheWizardTemplates_AndEndsAtTheDatabaseConnection()
    {
      TextWriter stderr = Console.Error;
      StringWriter output = new StringWriter();
      // Main reports its failure on standard error. The finally block restores the real writer
      // even if Main throws.
      Console.SetError(output);
      try
      {
        // Main returns 1 when the run fails.
        Assert.Equal(1, Program.Main());
      }
      finally
      {
        Console.SetError(stderr);
      }
      Assert.Contains("DataPortal.Fetch failed", output.ToString());
      Assert.Contains("WizardConvertor..ctor", output.ToString());
      Assert.Contains("WizardTemplatesList.DataPortal_Fetch", LoggedSqlStack());
    }

    private static RunWorkerCompletedEventArgs Validate(DataPortalValidator validator, string clientCoreVersion)
    {
      RunWorkerCompletedEventArgs result = null;
      // The result arrives through an event, so the call waits up to 30 seconds for it.
      ManualResetEvent done = new ManualResetEvent(false);
      RunWorkerCompletedEventHandler handler = (s, e) => { result = e; done.Set(); };
      validator.PortalValidationComplete += handler;
      validator.FindValidPortal(new ApplicationVersionInfo { ClientCoreVersion = clientCoreVersion });
      Assert.True(done.WaitOne(30000));
      // The handler is removed so that a second call on the same validator does not also signal
      // this call's event.
      validator.PortalValidationComplete -= handler;
      return result;
    }

    [Fact]
    public void PortalValidation_RefusesAnotherCoreVersion_AndAcceptsTheServers()
    {
      DataPortalValidator validator = new DataPortalValidator();
      validator.AddPortal("gtcp://127.0.0.1:48134/DataPortal");

      Exception refused = Validate(validator, "0.0.0.0").Error;
      Assert.IsType<ApplicationVersionMismatchException>(refused);
      Assert.Equal("The server version is not compatible with this client.", refused.Message);
      // A refusal leaves no connection, yet the same validator still accepts the current version
      // afterwards.
      Assert.False(validator.ConnectionAvailable);

      Assert.True((bool)Validate(validator, VersionInfo.GetCurrent()).Result);
      Assert.True(validator.ConnectionAvailable);
      Assert.Equal("stand-in 1.0", validator.ServerVersion);
    }

    [Fact]
    public void WizardConversion_SkipsTemplatesWithoutWizardData_AndLogsAFailedOneAndGoesOn()
    {
      WizardTemplatesList templates = WizardTemplatesList.NewWizardTemplatesList();
      WizardTemplate failing = WizardTemplate.NewWizardTemplate();
      failing.Name = "Slip report";
      WizardTemplate noData = WizardTemplate.NewWizardTemplate();
      // A template without wizard data counts as neither converted nor failed, and it logs
      // nothing.
      noData.WizardData = null;
      templates.Add(failing);
      templates.Add(noData);
      Logger logger = new Logger();

      ConversionResults results = WithFields<WizardConvertor>("_logger", logger, "_oldWizardTemplatesList", templates).Convert();

      Assert.Equal(0, results.Converted);
      Assert.Equal(1, results.Failed);
      Assert.StartsWith("Wizard with ID '" + failing.ID + "' and Name 'Slip report' failed, DataPortal.Fetch failed", logger.ToString());
      // Only the failing template writes a log line.
      Assert.Single(logger.ToString().Trim().Split('\n'));
      Assert.NotEmpty(LoggedSqlStack());
    }

    private static SafeDataReader Row(params object[] nameValues)
    {
      DataTable table = new DataTable();
      for (int i = 0; i < nameValues.Length; i += 2)
        table.Columns.Add((string)nameValues[i], nameValues[i + 1].GetType());
      table.Rows.Add(Enumerable.Range(0, nameValues.Length / 2).Select(i => nameValues[2 * i + 1]).ToArray());
      // The reader is left positioned on its single row.
      SafeDataReader reader = new SafeDataReader(table.CreateDataReader());
      reader.Read();
      return reader;
    }

    private static T Create<T>(SafeDataReader reader)
      => (T)Activator.CreateInstance(typeof(T), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { reader }, null);

    [Fact]
    public void IncidentConversion_CopiesEachLegacyStageWithItsActions()
    {
      Legacy.IncidentTemplateStage oldStage = Create<Legacy.IncidentTemplateStage>(Row("OwnerPersonID", 7, "TargetDuration", 5,
        "StageTypeID", 2, "ShowActionsWhenEmpty", true, "Details", "Investigate", "WorkflowOrder", 1, "SortOrder", 3));
      oldStage.Actions.Add(Create<Legacy.IncidentTemplateStageAction>(Row("Details", "Interview the driver", "OwnerPersonID", 9, "SortOrder", 1, "TargetDuration", 2)));
      Legacy.IncidentTemplate oldTemplate = WithFields<Legacy.IncidentTemplate>("mStages", new System.Collections.ArrayList { oldStage });
      Incidents.IncidentTemplate newTemplate = Incidents.IncidentTemplate.NewIncidentTemplate();

      typeof(IncidentTemplateConvertor).GetMethod("CopyStages", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(WithFields<IncidentTemplateConvertor>(), new object[] { oldTemplate, newTemplate });

      Incidents.IncidentTemplateStage stage = newTemplate.Stages[0];
      Assert.Single(newTemplate.Stages);
      Assert.Equal(new object[] { 7, 5, 2, true, "Investigate", 1, 3 },
        new object[] { stage.OwnerPersonID, stage.TargetDuration, stage.StageTypeID, stage.ShowActionsWhenEmpty, stage.Details, stage.WorkflowOrder, stage.SortOrder });
      Incidents.IncidentTemplateStageAction action = stage.Actions[0];
      Assert.Equal(new object[] { 1, "Interview the driver", 9, 1, 2 },
        new object[] { stage.Actions.Count, action.Details, action.OwnerPersonID, action.SortOrder, action.TargetDuration });
    }
  }
}
