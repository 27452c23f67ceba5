using System;
using System.Data;
using System.Security;
using System.Security.Permissions;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Core;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CommonStructures;
using Session = OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	#region OtherSubjectAreaOfStandardsCollection (editable child list)

	/// <summary>
	/// Cocontient une liste de objets métiers OtherSubjectAreaOfStandard.Cette classe n'est accessible qu'à partir des objets de sa classe mère
	/// </summary>
	[Serializable()]
	public class OtherSubjectAreaOfStandardsCollection : BacchusBusinessCollectionBase
	{
		#region Properties

		/// <summary>
		/// Pour obtenir un objet OtherSubjectAreaOfStandard donné en fonction de son index
		/// </summary>
		public OtherSubjectAreaOfStandard this[int index]
		{
			// Returns null rather than throwing when the entry at index is not an
			// OtherSubjectAreaOfStandard; an index outside the list still throws.
			get
			{
				return List[index] as OtherSubjectAreaOfStandard;
			}
		}

		#endregion

		#region region Collection Methodes

		#region Add

		/// <summary>
		/// Permet d'ajouter un objet OtherSubjectAreaOfStandard à la collection courante
		/// </summary>
		/// <param name="item">OtherSubjectAreaOfStandard à rajouter</param>
		public void Add(OtherSubjectAreaOfStandard item)
		{
			// Duplicates are silently ignored, so adding an item equal to one already in the list
			// leaves the count unchanged.
			if (!Contains(item))
			{
				List.Add(item);
			}
		}

		/// <summary>
		/// Permet d'ajouter un nouveau objet OtherSubjectAreaOfStandard à la collection courante
		/// </summary>
		public OtherSubjectAreaOfStandard AddNewOtherSubjectAreaOfStandard()
		{
			// The new item is returned even when Add skipped it as a duplicate, so the caller may
			// hold an object that is not in the list.
			OtherSubjectAreaOfStandard item = OtherSubjectAreaOfStandard.NewOtherSubjectAreaOfStandard();
			Add(item);
			return item;
		}

		public OtherSubjectAreaOfStandard AddNewOtherSubjectAreaOfStandard(int areaID)
		{
			OtherSubjectAreaOfStandard item = OtherSubjectAreaOfStandard.NewOtherSubjectAreaOfStandard(areaID);
			Add(item);
			return item;
		}

		public OtherSubjectAreaOfStandard AddNewOtherSubjectAreaOfStandard(int areaID, string description)
		{
			OtherSubjectAreaOfStandard item = OtherSubjectAreaOfStandard.NewOtherSubjectAreaOfStandard(areaID, description);
			Add(item);
			return item;
		}

		#endregion

		#region Remove

		/// <summary>
		/// Permet de retirer un objet OtherSubjectAreaOfStandard donné de la collection courante
		/// </summary>
		/// <param name="item">L'objet à enlever</param>
		public void Remove(OtherSubjectAreaOfStandard item)
		{
			// Removing an item that is not in the list does nothing and raises no error.
			if (Contains(item))
			{
				List.Remove(item);
			}
		}

		public void Remove(int ID)
		{
			// Only the first entry whose ID matches is removed; the loop returns at once so the
			// list is not changed while it is still being enumerated.
			foreach (OtherSubjectAreaOfStandard oitem in List)
			{
				if (oitem.ID.Equals(ID))
				{
					Remove(oitem);
					return;
				}
			}
		}

		#endregion

		#region Contains

		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectAreaOfStandard par son vrai type
		/// </summary>
		/// <param name="item">l'objet OtherSubjectAreaOfStandard</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool Contains(OtherSubjectAreaOfStandard item)
		{
			// Compares with Equals, so the result depends on how OtherSubjectAreaOfStandard
			// defines equality, not on reference identity alone.
			foreach (OtherSubjectAreaOfStandard oitem in List)
			{
				if (oitem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectAreaOfStandard ayant la même valeur de clé primaire/métier.
		/// </summary>
		/// <param name="item">l'Id de l'objet OtherSubjectAreaOfStandard</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool Contains(int ID)
		{
			// Matches on ID only, ignoring the parent, so an unsaved item whose ID was never set
			// is found by that ID's default value.
			foreach (OtherSubjectAreaOfStandard oitem in List)
			{
				if (oitem.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}



		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectAreaOfStandard par son vrai type
		/// Dans la liste des objets supprimés.
		/// </summary>
		/// <param name="item">l'objet OtherSubjectAreaOfStandard</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool ContainsDeleted(OtherSubjectAreaOfStandard item)
		{
			// Searches deletedList, the items removed since the last save, not the live List.
			foreach (OtherSubjectAreaOfStandard oitem in deletedList)
			{
				if (oitem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectAreaOfStandard ayant la même valeur de clé primaire/métier.
		/// Dans la liste des objets supprimés.
		/// </summary>
		/// <param name="item">l'Id de l'objet OtherSubjectAreaOfStandard</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool ContainsDeleted(int ID)
		{
			foreach (OtherSubjectAreaOfStandard oitem in deletedList)
			{
				if (oitem.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}
		#endregion


		#endregion

		#region Constructors and factory methods

		/// <summary>
		/// Private so the list is only created through the factories; MarkAsChild makes it save as
		/// part of its parent rather than on its own.
		/// </summary>
		private OtherSubjectAreaOfStandardsCollection()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}

		internal static OtherSubjectAreaOfStandardsCollection NewOtherSubjectAreaOfStandardsCollection()
		{
			return new OtherSubjectAreaOfStandardsCollection();
		}

		internal static OtherSubjectAreaOfStandardsCollection GetOtherSubjectAreaOfStandardsCollection(OtherSubject parent)
		{
			// Loads through the session with the parent's ID; the cast yields null if the session
			// returns a list of another type.
			return Session.Session2.Instance().GetList(new Criteria(parent.ID)) as OtherSubjectAreaOfStandardsCollection;
		}
		#endregion

		#region Data Access

		protected override void DataPortal_Fetch(object criteria)
		{
			// A criteria of any other type becomes null here and the next line throws
			// NullReferenceException.
			Criteria aCriteria = criteria as Criteria;
			Fetch(aCriteria.mParentID);
		}

		private void Fetch(int parentID)
		{
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);

					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectOtherSubjectAreaOfStandardsByOtherSubjectIDOnOtherSubjectID", parentID)))
					{
						try
						{
							while (reader.Read())
							{
								// Rows are added straight to List, bypassing Add, so duplicate
								// rows from the database are kept.
								List.Add(OtherSubjectAreaOfStandard.GetOtherSubjectAreaOfStandard(reader));
							}
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
		}
		#endregion

		#region CriteriaCollection

		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			/// <summary>
			/// -1 marks a criteria whose parent ID was never set.
			/// </summary>
			public int mParentID = -1;

			public Criteria(int parentID) : base(typeof(OtherSubjectAreaOfStandardsCollection))
			{
				mParentID = parentID;
			}
		}
		#endregion
	}
	#endregion
}
