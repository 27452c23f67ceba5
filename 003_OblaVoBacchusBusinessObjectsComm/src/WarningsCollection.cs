using System;
using System.ComponentModel;
using System.Text;

using CSLA;
using CSLA.Core;
using OblaVo.Bacchus.BusinessObjects;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// The colletion of broken rules for an object instance
	/// </summary>
	[Serializable]
	public class WarningsCollection : BindableCollectionBase
	{
		/// <summary>
		/// Set only around internal changes so the On* guards let them through; outside code that
		/// edits the list throws.
		/// </summary>
		bool mLegal;

		/// <summary>
		/// Index property to access the collection using an integrer
		/// </summary>
		public Warning this[int index]
		{
			get { return (Warning)List[index]; }
		}

		/// <summary>
		/// Used to get an element by the property name
		/// </summary>
		/// <param name="propertyName">The name of the property to search for a broken rule from</param>
		/// <returns>The warning for the specifid property</returns>
		public Warning GetWarningForProperty(string propertyName)
		{
			foreach(Warning warning in List)
			{
				if (warning.Property == propertyName)
				{
					return warning;
				}
			}

			// No match returns an empty Warning whose fields are null, not null itself.
			return new Warning();
		}

		/// <summary>
		/// Used to get a list of warnings for a specific property
		/// </summary>
		/// <param name="propertyName">The name of the property to search for broken rules from</param>
		/// <returns>A collection of broken rules from the specific property</returns>
		public WarningsCollection WarningsCollectionForProperty(string propertyName)
		{
			WarningsCollection warnings = new WarningsCollection();
			foreach (Warning warning in List)
			{
				if (warning.Property == propertyName)
				{
					warnings.Add(warning);
				}
			}
			return warnings;
		}

		/// <summary>
		/// Returns a text representation of the broken rules
		/// </summary>
		public string Description
		{
			get
			{
				int count = 0;
				StringBuilder sb = new StringBuilder();
				foreach(Warning warning in List)
				{
					if (count > 0)
						sb.Append(Environment.NewLine);

					sb.Append(warning.Description);
					count++;
				}

				return sb.ToString();
			}
		}

		internal WarningsCollection()
		{
			AllowEdit = false;
			AllowRemove = false;
			AllowNew = false;
		}

		internal void Add(string warning, string description, string property)
		{
			// Removing first keeps at most one warning per name.
			Remove(warning);
			Add(new Warning(warning, description, property));
		}

		internal void Add(Warning warning)
		{
			mLegal = true;
			List.Add(warning);
			mLegal = false;
		}

		internal void Remove(string warningName)
		{
			mLegal = true;
			// Removing inside an ascending loop skips the element that slides into index i, so of
			// two adjacent entries with the same name only one goes.
			for(int i = 0; i < List.Count; i++)
			{
				if(((Warning)List[i]).WarningName.Equals(warningName))
				{
					List.Remove(List[i]);
				}
			}
			mLegal = false;
		}

		internal bool Contains(string warningName)
		{
			for(int i = 0; i < List.Count; i++)
			{
				if(((Warning)List[i]).WarningName.Equals(warningName))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// These hooks run before each list change and reject any change not made through the
		/// internal methods.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			if (!mLegal)
				throw new NotSupportedException("Insert is an invalid operation");
		}

		protected override void OnRemove(int index, Object value)
		{
			if (!mLegal)
				throw new NotSupportedException("Remove is an invalid operation");
		}

		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if (!mLegal)
				throw new NotSupportedException("Changing an element is an invalid operation");
		}
	}
}
