namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  /// <summary>
  /// Takes the convertors' messages about templates that failed to convert.
  /// </summary>
  public interface ILogger
  {
    void Append(string message);
  }
}
