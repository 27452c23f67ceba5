/*
 * Formats each Log call with string.Format and passes the text to a subclass's AddMessage.
 */
namespace Velnozo.SQL.Loggers
{
	public abstract class Logger
	{
		public virtual void Log(string format, params object[] args)
		{
			this.AddMessage(string.Format(format, args));
		}

		//-------------------------------------------------

		protected abstract void AddMessage(string message);
	}
}
