/*
 * Settable record of an ID, a name and a visibility flag for one launch pad UI element.
 */
using System;

namespace OblaVo.Bacchus.CommonTypes
{
	public class LaunchPadUIElement
	{
		#region Members
		private int mID = -1;
		private string mName = String.Empty;
		private bool mVisible;
		#endregion

		#region Properties
		public int ID
		{
			get
			{
				return mID;
			}
			set
			{
				mID = value;
			}
		}

		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName = value;
			}
		}

		public bool Visible
		{
			get
			{
				return mVisible;
			}
			set
			{
				mVisible = value;
			}
		}
		#endregion

		#region Constructors
		public LaunchPadUIElement(int id, string name, bool visible)
		{
			// Assigns through the plain property setters, so the -1 and empty-string initializers
			// are replaced even by null or negative arguments.
			this.ID = id;
			this.Name = name;
			this.Visible = visible;
		}
		#endregion
 	}
}
