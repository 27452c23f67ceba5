/*
 * Pairs a display description with an integer key; defaults are an empty description and key -1,
 * but the only constructor sets both.
 */
using System;


namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// A simple most recently used item
    /// </summary>
    [Serializable()]
	public class MRUItem
	{
		private string mDescription = string.Empty;
		private int mKey = -1;

		public MRUItem( string description, int key)
		{
			Description = description;
			Key = key;
		}

		public string Description
		{
			get{ return mDescription; }
			set{ mDescription = value; }
		}

		public int Key
		{
			get{ return mKey; }
			set{ mKey = value; }
		}
	}
}
