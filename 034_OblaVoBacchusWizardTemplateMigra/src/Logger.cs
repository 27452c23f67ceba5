/*
 * Collects log messages in memory, one line per call, and returns them all as a single string.
 */
using System.Text;

namespace OblaVo.Bacchus.WizardTemplateMigrator
{
  public class Logger : ILogger
  {
    private readonly StringBuilder _stringBuilder;

    public Logger()
    {
      _stringBuilder = new StringBuilder();
    }

    public void Append(string message)
    {
      _stringBuilder.AppendLine(message);
    }

    public override string ToString()
    {
      return _stringBuilder.ToString();
    }
  }
}
