/*
 * Loads a read-only tree of named items in one database call and links them as first-child and
 * next-sibling chains. Fetch builds the procedure name from the object name, treats the first row
 * as the root and groups every later row by its ParentID. ResolveChildren then walks the groups
 * from the root ID down, so rows that are not reachable from the root are read but never linked.
 * CanDelete is not read from the database; callers set it on each node, and CanDeleteAllChildren
 * then checks the immediate children.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Csla;
using Csla.Data;
using OblaVo.Bacchus.Core.Components;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	[Serializable]
	public class HierarchicalItem : BacchusReadOnlyBase<HierarchicalItem>
	{
		#region Private members

		/// <summary>
		/// Defaults to false and is only changed through the setter.
		/// </summary>
		bool mCanDelete = false;
		private HierarchicalItem mFirstChild = null;
		private HierarchicalItem mNextSibling = null;
		private string mName = string.Empty;
		int mParentID = -1;

		#endregion

		#region Class factory constructor

		private HierarchicalItem()
		{
			// Private constructor to enforce using the factory methods
		}
		#endregion

		#region Public Properties

		public string Name
		{
			get { return mName; }
		}

		public int ParentID
		{
			get { return mParentID; }
		}

		public bool CanDelete
		{
			get { return mCanDelete; }
			set { mCanDelete = value; }
		}

		public HierarchicalItem FirstChild
		{
			get { return mFirstChild; }
		}
   		
		
		public HierarchicalItem NextSibling
		{
			get { return mNextSibling; }
			set { mNextSibling = value; }
		}

		/// <summary>
		/// Checks only the immediate children along the sibling chain, not grandchildren; a node
		/// with no children returns true.
		/// </summary>
		public bool CanDeleteAllChildren
		{
			get 
			{
				HierarchicalItem child = this.FirstChild;

				//If no children, then true
				if (child == null)
					return true;

				//checn can delete
				if (!child.CanDelete)
					return false;

				child = child.NextSibling;

				// The first child is tested before the loop, and the loop then continues from its
				// sibling until the chain ends with null.
				while (child != null)
				{
					if (!child.CanDelete)
						return false;
					child = child.NextSibling;
				}
				return true;
			}
		}

		#endregion

		protected override object GetIdValue()
		{
			return ID;
		}

		/// <summary>
		/// objectName picks the procedure, for example "Location" with ID 5 leads Fetch to call
		/// SelectLocationHierarchyByPK with ID 5.
		/// </summary>
		public static HierarchicalItem GetHierarchicalItem(string objectName, int ID)
		{
			return Session.Instance().GetObject( new Criteria(objectName, ID)) as HierarchicalItem;
		}

		internal static HierarchicalItem GetHierarchicalItem(SafeDataReader reader)
		{
			HierarchicalItem newItem 
				= new HierarchicalItem();
			newItem.Fetch(reader);
			return newItem;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria c = (Criteria)criteria;
			this.Fetch(c);
		}

		private void Fetch(Criteria crit)
		{
			String objectName = crit.ObjectName;
			// Example: objectName "Location" gives "SelectLocationHierarchyByPK".
			string fetchSPName = string.Format("Select{0}HierarchyByPK", objectName);

			Dictionary<int, ArrayList> list = new Dictionary<int, ArrayList>();

			using (SafeDataReader reader =
				new SafeDataReader(DatabaseHelper.ExecuteReader(fetchSPName,
				OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter(
				"ID", crit.ID, -1, "Sql"), this.ConnectionID)))
			{
				int row = 0;
				while (reader.Read())
				{
					// Row order matters: whatever row comes first becomes this object, and every
					// other row is treated as a descendant.
					if (row == 0)		//first row is this so load base class this object
						this.Fetch(reader);
					else
					{
						HierarchicalItem item = GetHierarchicalItem(reader);
						// Groups items by parent; rows ID 2 and 3 with ParentID 1 and row 4 with
						// ParentID 2 give {1:[2,3], 2:[4]}.
						if (list.ContainsKey(item.ParentID))
							list[item.ParentID].Add(item);
						else
						{
							ArrayList lst = new ArrayList();
							lst.Add(item);
							list.Add(item.ParentID, lst);
						}
					}
					row++;
				}
			}

			//Now resolve the children
			if (list.ContainsKey(this.ID) == true)
			{
				// With the example groups and root ID 1, root.FirstChild becomes 2, 2.NextSibling
				// becomes 3 and 2.FirstChild becomes 4.
				ResolveChildren(this, list[this.ID], list);
			}

		}
        
		/// <summary>
		/// Depth-first: each child's own subtree is linked before the child is attached to its
		/// parent's chain, and the sibling order follows the reader order within each group.
		/// </summary>
		private void ResolveChildren(HierarchicalItem item, ArrayList immediateChildren, Dictionary<int, ArrayList> allChildren)
		{
			int i = 0;
			HierarchicalItem previousChild = null;
			foreach (HierarchicalItem child in immediateChildren)
			{
				if (allChildren.ContainsKey(child.ID) == true)
					ResolveChildren(child, allChildren[child.ID], allChildren);

				// Only the first child in the group is stored on the parent; the rest are reached
				// through NextSibling.
				if (i == 0)
					item.mFirstChild = child;

				// Links the previous child to this one, so the last child keeps a null NextSibling
				// and ends the chain.
				if (previousChild != null)
					previousChild.NextSibling = child;

				previousChild = child;

				i++;
			}
		}

		private void Fetch(SafeDataReader reader)
		{
			SetID(reader.GetInt32("ID"));
			mName = reader.GetString("Name");
			mParentID = reader.GetInt32("ParentID");
		}

		#region Support classes 

		[Serializable]
		private class Criteria : CriteriaBase
		{
			string mObjectName = "";
			int mID = -1;

			public Criteria(string objectName, int id) : base(typeof(HierarchicalItem))
			{ 
				mObjectName = objectName;
				mID = id;
			}
			public string ObjectName
			{
				get { return this.mObjectName; }
				set { this.mObjectName = value; }
			}

			public int ID
			{
				get { return this.mID; }
				set { this.mID = value; }
			}
			
		}
		#endregion

	}
}
