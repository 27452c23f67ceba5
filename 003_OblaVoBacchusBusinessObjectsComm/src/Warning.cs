using System;
using CSLA.Core;
using OblaVo.Bacchus.BusinessObjects;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Struct that holds information about broken rule
	/// </summary>
	[Serializable]
	public struct Warning
	{
		string mWarning;
		string mDescription;
		/// <summary>
		/// All three fields stay null in a default-constructed Warning, such as the value returned
		/// when no warning matches.
		/// </summary>
		string mProperty;

		internal Warning(string warning, string description, string property)
		{
			mWarning = warning;
			mDescription = description;
			mProperty = property;
		}

		/// <summary>
		/// The name of the rule
		/// </summary>
		public string WarningName
		{
			get
			{
				return mWarning;
			}
			// Empty setters make the property look writable, but assigning to it has no effect.
			set{}
		}

		/// <summary>
		/// The description of the broken rule
		/// </summary>
		public string Description
		{
			get
			{
				return mDescription;
			}
			set{}
		}

		/// <summary>
		/// The business object property of the broken rule
		/// </summary>
		public string Property
		{
			get
			{
				return mProperty;
			}
			set{}
		}

	}

}
