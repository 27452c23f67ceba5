/*
 * Keeps every formatted message, in order, in a StringCollection that is created on the first
 * message and that subclasses can read through Strings.
 */
using System.Collections.Specialized;

namespace Velnozo.SQL.Loggers
{
	public class StringsLogger : Logger
	{
		StringCollection mStrings = null;

		//---------------------------------------------

		protected StringCollection Strings
		{
			get
			{
				if (mStrings == null)
					mStrings = new StringCollection();

				return mStrings;
			}
		}

		//-----------------------------------------

		protected override void AddMessage(string message)
		{
			this.Strings.Add(message);
		}
	}
}
