using System.Text;

namespace OblaVo.Utilities
{
	/// <summary>
	/// Gives the next reference after a given one, e.g. for document revisions.
	/// </summary>
	public static class StringBumper
	{
		/// <summary>
		/// Counts up the trailing number ("9" to "10", "1.9" to "1.10", "R09" to "R10") or else the
		/// trailing letters with carry ("A" to "B", "Az" to "Ba", "Z" to "AA"); a reference ending
		/// in neither gets "1" appended.
		/// </summary>
		public static string Bump(string reference)
		{
			StringBuilder result = new StringBuilder(reference);
			int ix = result.Length - 1;

			if (ix >= 0 && char.IsDigit(result[ix]))
			{
				for (; ix >= 0 && char.IsDigit(result[ix]); ix--)
				{
					if (result[ix] != '9')
					{
						result[ix]++;
						return result.ToString();
					}
					result[ix] = '0';
				}
				return result.Insert(ix + 1, '1').ToString();
			}

			if (ix >= 0 && IsLetter(result[ix]))
			{
				for (; ix >= 0 && IsLetter(result[ix]); ix--)
				{
					if (result[ix] != 'z' && result[ix] != 'Z')
					{
						result[ix]++;
						return result.ToString();
					}
					result[ix] = result[ix] == 'z' ? 'a' : 'A';
				}
				return result.Insert(ix + 1, result[ix + 1]).ToString();
			}

			return result.Append('1').ToString();
		}

		private static bool IsLetter(char c)
		{
			return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
		}
	}
}
