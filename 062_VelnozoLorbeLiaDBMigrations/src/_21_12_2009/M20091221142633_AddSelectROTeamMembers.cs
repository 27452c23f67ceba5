/*
 * Creates a stored procedure from a script held in ROIncidentBOs, then continues with the shared
 * base migration.
 */
using Migrator.Framework;
using Velnozo.LorbeLia.DBMigrations.Resources;

namespace Velnozo.LorbeLia.DBMigrations._21_12_2009
{
  [Migration(20091221142633)]
  public class M20091221142633_AddSelectROTeamMembers : Velnozo.LorbeLia.DBMigrations.AddSprocMigration
  {
    /// <summary>
    /// The procedure name reaches the base class through this override. Down is inherited.
    /// </summary>
    protected override string SprocName
    {
      get { return "SelectROTeamMembersByStageID"; }
    }

    public override void Up()
    {
      Database.ExecuteNonQuery(ROIncidentBOs.SAddSelectROTeamMembers);
      base.Up();
    }
  }
}
