/*
 * Holds a read-only classification list type with an ID, a name and a managed flag. It is built
 * either from a data reader row or from an existing ClassificationListType. After creation,
 * UpdateName is the only way to change the name, and it then sends an "EndUpdate" notification
 * carrying the object.
 */
using System;
using Csla.Data;
using OblaVo.Bacchus.BusinessObjects.Core;

namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Classification
{
	[Serializable()]
	public class ROClassificationListType : BacchusReadOnlyBase<ROClassificationListType>
	{
		#region Business Methods
		private ROClassificationListType()
		{ /* Prevent direct creation */ }

		public string Name
		{
			get { return mName; }
		}

		public bool ManagedType
		{
			get { return mMangedType; }
		}
		#endregion
		#region Csla override
		/// <summary>
		/// Supplies ID as the identity value that this Csla override asks for.
		/// </summary>
		protected override object GetIdValue() { return ID; }
		#endregion
		#region ClassificationType
		internal void UpdateName(string newName)
		{
			mName = newName;
			Notify("EndUpdate", this);
		}
		#endregion
		#region Factory Methods

		/// <summary>
		/// Always passes false, so the reader's columns must come in the order ID, Name,
		/// ManagedType.
		/// </summary>
		public static ROClassificationListType GetROClassificationListType(SafeDataReader reader)
		{
			ROClassificationListType col = new ROClassificationListType();
			col.Fetch(reader, false);
			return col;
		}

		/// <summary>
		/// Copies only ID and Name, so ManagedType stays at its default of false.
		/// </summary>
		public static ROClassificationListType NewROClassificationListType(ClassificationListType listType)
		{
			ROClassificationListType newObject = new ROClassificationListType();
			newObject.SetID(listType.ID);
			newObject.mName = listType.Name;
			return newObject;
		}

		#endregion
		#region Data Access
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			// The text-based branch looks columns up by name; the other branch reads ordinal 0 as
			// ID, 1 as Name and 2 as ManagedType.
			if (textBased)
			{
				SetID(reader.GetInt32("ID"));
				mName = reader.GetString("Name");
				mMangedType = reader.GetBoolean("ManagedType");
			}
			else
			{
				SetID(reader.GetInt32(0));
				mName = reader.GetString(1);
				mMangedType = reader.GetBoolean(2);
			}
		}
		#endregion
		#region Data Members
		private string mName;
		private bool mMangedType;
		#endregion
	}
}
