using System;
using System.Data;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.CSLAUtils.Session;
using GotDotNet.ApplicationBlocks.Data;


namespace OblaVo.Bacchus.BusinessObjects.Administration
{
	/// <summary>
	/// Child collection of roles: it is marked as a child at construction and built only through
	/// its factory methods, either empty or loaded for a parent role or for a user account.
	/// </summary>
	[Serializable]
	public class StaticRoleCollection : BacchusBusinessCollectionBase
	{
		public StaticRole this[int index]
		// overriden item property be strongly typed
		{
			get
			{
				return List[index] as StaticRole;
			}
		}

		/// <summary>
		/// Duplicates are skipped silently, and Contains compares by Equals, so what counts as a
		/// duplicate depends on how StaticRole defines equality.
		/// </summary>
		public void Add(StaticRole item)
		// this is a custom add where we check for dups
		// also a strongly typed parameter
		{
			if (!Contains(item))
			{
				List.Add(item);
			}
		}

		public StaticRole AddNewStaticRole()
		// we also need an AddNew type method to allow us to create new children returns the new child
		{
			StaticRole child = StaticRole.NewStaticRole();
			Add(child);
			return child;
		}

		public void Remove(StaticRole item)
		// and a custom remove that is also strongly typed
		{
			if (Contains(item))
			{
				List.Remove(item);
			}
		}

		/// <summary>
		/// Only the first item with a matching ID is removed, and nothing happens if no item
		/// matches.
		/// </summary>
		public void Remove(int ID)
		{
			// removes specific item by ID
			foreach (StaticRole item in List)
			{
				// Removal goes through Remove(item), then returns at once, because changing List
				// while the foreach is still enumerating it would throw on the next step.
				if (item.ID.Equals(ID))
				{
					Remove(item);
					return;
				}
			}
		}

		public bool Contains(StaticRole item)
		{
			//Look for specific item and return bool
			foreach (StaticRole member in List)
			{
				if (member.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public bool Contains(int ID)
		{
			//Look for specific item and return bool based on ID
			foreach (StaticRole member in List)
			{
				if (member.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// This searches deletedList, the items already removed and awaiting deletion, not the live
		/// List.
		/// </summary>
		public bool ContainsDeleted(StaticRole item)
		{
			//Look for specific item and return bool
			foreach (StaticRole member in deletedList)
			{
				if (member.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public bool ContainsDeleted(int ID)
		{
			//Look for specific item and return bool based on ID
			foreach (StaticRole member in deletedList)
			{
				if (member.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}

		#region factory methods

		private StaticRoleCollection()
		{
			//must use factory methods
			AllowSort = true;
			AllowFind = true;

            MarkAsChild();
        }

		internal static StaticRoleCollection NewStaticRoleCollection()
		{
            return new StaticRoleCollection();
        }

		/// <summary>
		/// The parent's ID selects the roles contained in that role.
		/// </summary>
		internal static StaticRoleCollection GetStaticRoleCollection(StaticRole parent)
		{
			StaticRoleCollection child = new StaticRoleCollection();
            child.Fetch(parent);
			return child;
		}

        internal static StaticRoleCollection GetStaticRoleCollection(UserAccount parent)
        {
            StaticRoleCollection child = new StaticRoleCollection();
            child.Fetch(parent);
            return child;
        }

        #endregion

        #region Data Access

        #region criteria

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public Criteria()
				: base(typeof(StaticRoleCollection))
			{
			}
		}

		#endregion

		#region implementation code

		protected override void DataPortal_Create(object criteria)
		{
			Criteria myCriteria = (Criteria)criteria;
			//DO NOTHING
		}

        /// <summary>
        /// The connection is opened here and closed in finally, so it is released even when a row
        /// fails to load.
        /// </summary>
        private void Fetch(StaticRole parent)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                    using (SafeDataReader reader = new SafeDataReader(
                        helper.ExecuteReader(cn, "SelectStaticRoleByParentID",
                        parent.ID)))
                    {
                        // Rows go straight into List instead of through Add, so loading does no
                        // duplicate check.
                        while (reader.Read())
                            List.Add(StaticRole.GetStaticRole(reader));
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Loads the roles that a user account belongs to, keyed on the account's ID.
        /// </summary>
        private void Fetch(UserAccount parent)
        {
            using (IDbConnection cn = CreateConnection())
            {
                cn.Open();
                try
                {
                    AdoHelper helper = AdoHelper.CreateHelper(this.Provider);
                    using (SafeDataReader reader = new SafeDataReader(
                        helper.ExecuteReader(cn, "SelectStaticRoleByMemberPersonID",
                        parent.ID)))
                    {
                        while (reader.Read())
                            List.Add(StaticRole.GetStaticRole(reader));
                    }
                }
                finally
                {
                    cn.Close();
                }
            }
        }
        #endregion

        #endregion
	}
}
