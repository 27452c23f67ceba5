/*
 * A plain serializable record naming an updated object by key, runtime type and type name; the
 * three are set independently, and nothing keeps UpdatedType and TypeName in step.
 */
using System;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	public class UpdatedObject : OblaVo.Bacchus.Core.Components.Interfaces.IUpdatedObject
	{
		#region Member Data

		private Type mType;
		/// <summary>
		/// Typed as object so any identifier type can be stored.
		/// </summary>
		private object mKey;
		private string mTypeName;

		#endregion

		#region Accessors

		public Object Key
		{
			get
			{
				return mKey;
			}
			set
			{
				mKey = value;
			}
		}

		public Type UpdatedType
		{
			get
			{
				return mType;
			}
			set
			{
				mType = value;
			}
		}

		public string TypeName
		{
			get
			{
				return mTypeName;
			}
			set
			{
				mTypeName = value;
			}
		}

		#endregion

		#region constructor

		public UpdatedObject()
		{
		}
		#endregion
	}
}
