using System;
using System.Collections;

using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.CommonTypes
{
	/// <summary>
	/// Keeps module settings objects in insertion order, keyed by an integer module key and
	/// searched linearly, and the first entry added for a key wins. It can be read by key, by
	/// position, through Count or by enumeration; nothing can be removed.
	/// </summary>
	public class ModuleSettingsList : IEnumerable
	{
		#region Members
		private ArrayList mModuleSettingsItemList = new ArrayList();
		#endregion

		#region Methods for logic
		#region GetModuleSettings
		/// <summary>
		/// Returns the settings of the first item whose key matches, or null if none does.
		/// </summary>
		public ModuleSettingsBase GetModuleSettings(int moduleKey)
		{
			foreach(ModuleSettingsItem msi in mModuleSettingsItemList)
			{
				if(msi.ModuleKey == moduleKey)
				{
					return msi.ModuleSettings;
				}
			}

			return null;
		}

		public virtual ModuleSettingsItem this[Int32 index]
		{
			get
			{
				return mModuleSettingsItemList[index] as ModuleSettingsItem;
			}
		}
		#endregion

		#region AddModuleSettings
		public void AddModuleSettings(ModuleSettingsBase moduleSettings, int moduleKey)
		{
			ModuleSettingsItem moduleItem = new ModuleSettingsItem(moduleSettings, moduleKey);
			AddToList(moduleItem);
		}

		#region AddToList
		private void AddToList(ModuleSettingsItem msi)  
		{
			// A duplicate key is dropped without notice. The check goes through GetModuleSettings,
			// so a key stored with null settings counts as absent; a second entry for it is then
			// appended, while lookups still return the first.
			if(GetModuleSettings(msi.ModuleKey) == null)
			{
				mModuleSettingsItemList.Add(msi);
			}
		}
		#endregion
		#endregion
		#endregion

		#region Properties
		public Int32 Count
		{
			get
			{
				return mModuleSettingsItemList.Count;
			}
		}
		#endregion

		#region Enumeration Classes
		private class ModuleSettingsListEnumerator : IEnumerator
		{
			private ModuleSettingsList aggregate;
			private int index = -1;

			public ModuleSettingsListEnumerator(ModuleSettingsList aggregate)
			{
				this.aggregate = aggregate;
			}

			#region Implementation of IEnumerator
			public virtual object Current
			{
				get
				{
					// Reads through the list's indexer each time, so the enumerator sees items
					// added after it was created.
					return this.aggregate[index];
				}
			}

			public virtual bool MoveNext()
			{	
				index ++ ;
				if(index >= this.aggregate.Count)
				{
					return false;
				}

				return true;
			}

			public virtual void Reset()
			{
				index = -1;
			}
			#endregion
		}
		#endregion

		#region Implementation of IEnumerable
		public IEnumerator GetEnumerator()
		{
			return new ModuleSettingsListEnumerator(this);
		}
		#endregion
	}
}
