/*
 * Holds the CopyHolderTemplate children of one copy-holder list template as a child collection.
 * GetCopyHolderTemplatesCollection passes a Criteria with the parent ID to Session2, and
 * DataPortal_Fetch uses that criteria to run a stored procedure that adds one template per row.
 * The Add overloads create fresh templates with new session IDs and skip objects already present.
 * Each template calls IsCopyNumberDuplicate on this collection while checking its rules.
 */
using System;
using System.Data;

using GotDotNet.ApplicationBlocks.Data;

using CSLA;
using CSLA.Data;
using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	/// <summary>
	/// Summary description for CopyHolderTemplatesCollection.
	/// </summary>
	[Serializable()]
	public class CopyHolderTemplatesCollection : BacchusBusinessCollectionBase
	{
		public CopyHolderTemplate this[int index]
		{
			get { return List[index] as CopyHolderTemplate; }
		}

		#region Public

		/// <summary>
		/// Builds new templates with fresh IDs instead of sharing the source objects, so the two
		/// lists hold separate items. The department is carried over only for persons; the copy
		/// fields go through the setters and so mark the new items dirty.
		/// </summary>
		public void Add(CopyHolderTemplatesCollection copyHolders)
		{
			// Add the specified list to the existing list 
			foreach (CopyHolderTemplate item in copyHolders)
			{
				CopyHolderTemplate copyHolder;
				if (item.IsGroup)
				{
					copyHolder = AddNewCopyHolderTemplate(item.CopyHolderGroupID, item.CopyHolderGroupName, true);
				}
				else
				{
					copyHolder = AddNewCopyHolderTemplate(item.CopyHolderPersonID, item.CopyHolderPersonName, false);
					copyHolder.DepartmentOrganisation = item.DepartmentOrganisation;
				}
				copyHolder.CopyTypeID			= item.CopyTypeID;
				copyHolder.CopyTypeName			= item.CopyTypeName;
				copyHolder.CopyNumber			= item.CopyNumber;
				copyHolder.Comment				= item.Comment;
			}
		}

		public void Add(CopyHolderTemplate item)
		{
			// Skips an item that Contains already finds, which compares with Equals.
			if (!this.Contains(item))
				List.Add(item);

		}

		public CopyHolderTemplate AddNewCopyHolderTemplate()
		{
			CopyHolderTemplate copyHolder = CopyHolderTemplate.NewCopyHolderTemplate();
			Add(copyHolder);
			return copyHolder;
		}

		public CopyHolderTemplate AddNewCopyHolderTemplate(int copyHolderID, string copyHolderName, bool isGroup)
		{
			CopyHolderTemplate copyHolder = CopyHolderTemplate.NewCopyHolderTemplate(copyHolderID, isGroup);
			if (isGroup)
				copyHolder.CopyHolderGroupName = copyHolderName;
			else
				copyHolder.CopyHolderPersonName = copyHolderName;

			Add(copyHolder);
			return copyHolder;
		}

		/// <summary>
		/// Takes the ID, full name and department text from the ROPerson, so the template is always
		/// a person entry.
		/// </summary>
		public CopyHolderTemplate AddNewCopyHolderTemplate(ROPerson person)
		{
			CopyHolderTemplate copyHolder = CopyHolderTemplate.NewCopyHolderTemplate(person.ID, false);
			copyHolder.CopyHolderPersonName = person.FullName;
			copyHolder.DepartmentOrganisation = person.DepartmentOrganisationDescription;
			Add(copyHolder);
			return copyHolder;
		}

		public void Remove(CopyHolderTemplate item)
		{
			if (this.Contains(item))
				List.Remove(item);

		}

		public void Remove(int ID)
		{
			foreach (CopyHolderTemplate item in this.List)
			{
				// Stops at the first match; breaking right after the removal also avoids
				// continuing a foreach over a list that has just changed.
				if (item.ID.Equals(ID) == true)
				{
					this.Remove(item);
					break;
				}
			}
		}

		public bool Contains(CopyHolderTemplate item)
		{
			foreach (CopyHolderTemplate copyHolder in this.List)
			{
				if (copyHolder.Equals(item))
				{
					return true;
				}
			}
			return false;
		}

		public bool Contains(int ID)
		{
			foreach (CopyHolderTemplate copyHolder in List)
			{
				if (copyHolder.ID.Equals(ID))
					return true;
			}
			return false;
		}

		public bool ContainsDeleted(CopyHolderTemplate item)
		{
			// Searches deletedList instead of the live list, so removed items can still be found.
			foreach (CopyHolderTemplate copyHolder in this.deletedList)
			{
				if (copyHolder.Equals(item))
				{
					return true;
				}
			}
			return false;
		}
		public bool ContainsDeleted(int ID)
		{
			foreach (CopyHolderTemplate copyHolder in this.deletedList)
			{
				if (copyHolder.ID.Equals(ID))
					return true;
			}

			return false;
		}
		#endregion

		#region Constructors

		private CopyHolderTemplatesCollection()
		{
			// Enables sorting and finding on this collection, which is marked as a child.
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}
		#endregion

		internal bool IsCopyNumberDuplicate(CopyHolderTemplate ch)
		{
			foreach (CopyHolderTemplate copyHolder in List)
			{
				// An item is skipped when it has the same ID as ch, so it does not match itself.
				// The comparison is exact and untrimmed: "A1" and "A1 " do not count as
				// duplicates.
				if ((!copyHolder.ID.Equals(ch.ID)) && (copyHolder.CopyNumber.Equals(ch.CopyNumber)))
				{
					return true;
				}
			}
			return false;
		}

		#region Factory Methods

		internal static CopyHolderTemplatesCollection NewCopyHolderTemplatesCollection()
		{
			return new CopyHolderTemplatesCollection();
		}

		internal static CopyHolderTemplatesCollection GetCopyHolderTemplatesCollection(CopyHolderListTemplate parent)
		{
			return Session2.Instance().GetList(new Criteria(parent.ID)) as CopyHolderTemplatesCollection;
		}

		#endregion //Factory Methods

		#region Data Access

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mParentID = -1;


			public Criteria(int parentID) : base(typeof (CopyHolderTemplatesCollection))
			{
				mParentID = parentID;
			}
		}



		
		protected override void  DataPortal_Fetch(object criteria)
		{
			// The cast needs this class's own Criteria; info.mParentID picks the rows to load.
			Criteria info = criteria as Criteria;
			Fetch(info.mParentID);
		}

		private void Fetch(CopyHolderListTemplate parent)
		{
			this.Fetch(parent.ID);
		}

		private void Fetch(int parentID)
		{
			// The connection is closed in finally even if the reader fails; each row is added
			// straight to List, which bypasses the Contains check in Add.
			using (IDbConnection connection = CreateConnection())
			{
				connection.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(connection, 
						"SelectCopyHolderTemplatesByCopyHolderListTemplateIDOnCopyHolderListTemplateID",parentID)))
					{
						while (reader.Read())
						{
							List.Add(CopyHolderTemplate.GetCopyHolderTemplate(reader));
						}
					}
				}
				finally
				{
					connection.Close();
				}
			}
		}

		#endregion //Data Access	

	}
}
