/*
 * One lookup entry: an untyped ID, a display name that ToString returns, an optional path and a
 * parent ID.
 */
using System;

namespace OblaVo.Bacchus.CommonTypes
{
	public class LookupItem
	{
		#region Members
		#endregion

		#region Properties
		public object ID{get; set;}

		public string Name{get; set;}

		public string DirectoryName
		{
			get
			{
				// TrimEnd strips trailing characters that occur anywhere in Name, not Name as a
				// suffix; for example, path x/ba with Name ab gives x/. An empty path gives an
				// empty result.
				return CalculatedPath.TrimEnd( Name.ToCharArray() );
			}
		}

		public string CalculatedPath{get; set;}

		public object ParentID{get; set;}
		#endregion

		#region Constructors
		private LookupItem()
		{
		}

		public LookupItem(object id, string name, string path)
		{
			ID = id;
			Name = name;
			CalculatedPath = path;
		}

		public LookupItem(object id, string name, string path, object parentID) : this(id, name, path)
		{
			ParentID = parentID;
		}

		public LookupItem(object id, string name) : this(id, name, String.Empty)
		{
		}
		#endregion

		#region Methods
		public override string ToString()
		{
			return Name;
		}
		#endregion
	}
}
