/*
 * Holds the tallies that one conversion run returns to its caller.
 */
namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  public sealed class ConversionResults
  {
    public int Converted { get; set; }
    public int Failed { get; set; }
  }
}
