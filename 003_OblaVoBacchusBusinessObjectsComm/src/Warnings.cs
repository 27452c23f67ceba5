/*
 * Holds an object's active warnings by name in a WarningsCollection: Assert turns each one on or
 * off, the queries read that collection, and ToString joins the warnings' descriptions.
 */
using System;
using System.Text;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Holds the active warnings of an object.
	/// </summary>
	[Serializable]
	public class Warnings
	{
		private WarningsCollection mWarnings = new WarningsCollection();

		/// <summary>
		/// A true flag replaces any warning of the same name, because the collection's Add removes
		/// it first, so asserting twice keeps one entry. A false flag removes the warning by name.
		/// </summary>
		public void Assert(string warning, string description, string property, bool activateWarning)
		{
			if (activateWarning)
			{
				mWarnings.Add(warning, description, property);
			}
			else
			{
				mWarnings.Remove(warning);
			}
		}

		public bool WarningActive(string warning)
		{
			return mWarnings.Contains(warning);
		}

		public bool ContainsWarnings()
		{
			return mWarnings.Count > 0;
		}

		public WarningsCollection WarningsCollection
		{
			get { return mWarnings; }
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Puts a newline only between descriptions. For example, two warnings give "A", a
			// newline, then "B", and no warnings give an empty string.
			bool first = true;
			foreach (Warning rule in mWarnings)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					sb.Append(Environment.NewLine);
				}
				sb.Append(rule.Description);
			}

			return sb.ToString();
		}
	}
}
