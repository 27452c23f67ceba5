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
	#region OtherSubjectDepartmentsCollection (editable child list)

	/// <summary>
	/// Cocontient une liste de objets métiers OtherSubjectDepartment.Cette classe n'est accessible qu'à partir des objets de sa classe mère
	/// </summary>
	[Serializable()]
	public class OtherSubjectDepartmentsCollection : BacchusBusinessCollectionBase
	{

		#region Properties

		/// <summary>
		/// Pour obtenir un objet OtherSubjectDepartment donné en fonction de son index
		/// </summary>
		public OtherSubjectDepartment this[int index]
		{
			get
			{
				// Returns null rather than throwing when the entry is not an
				// OtherSubjectDepartment.
				return List[index] as OtherSubjectDepartment;
			}
		}

		#endregion

		#region region Collection Methodes

		#region Add

		/// <summary>
		/// Permet d'ajouter un objet OtherSubjectDepartment à la collection courante
		/// </summary>
		/// <param name="item">OtherSubjectDepartment à rajouter</param>
		public void Add(OtherSubjectDepartment item)
		{
			// Duplicates are silently ignored, so the count stays the same for an equal item.
			if (!Contains(item))
			{
				List.Add(item);
			}
		}

		/// <summary>
		/// Permet d'ajouter un nouveau objet OtherSubjectDepartment à la collection courante
		/// </summary>
		public OtherSubjectDepartment AddNewOtherSubjectDepartment()
		{
			// The item is returned even if Add skipped it as a duplicate.
			OtherSubjectDepartment item = OtherSubjectDepartment.NewOtherSubjectDepartment();
			Add(item);
			return item;
		}

		public OtherSubjectDepartment AddNewOtherSubjectDepartment(int departmentID)
		{
			OtherSubjectDepartment item = OtherSubjectDepartment.NewOtherSubjectDepartment(departmentID);
			Add(item);
			return item;
		}

		public OtherSubjectDepartment AddNewOtherSubjectDepartment(int departmentID, string description)
		{
			OtherSubjectDepartment item = OtherSubjectDepartment.NewOtherSubjectDepartment(departmentID, description);
			Add(item);
			return item;
		}

		#endregion

		#region Remove

		/// <summary>
		/// Permet de retirer un objet OtherSubjectDepartment donné de la collection courante
		/// </summary>
		/// <param name="item">L'objet à enlever</param>
		public void Remove(OtherSubjectDepartment item)
		{
			// Removing an item that is not in the list does nothing.
			if (Contains(item))
			{
				List.Remove(item);
			}
		}

		public void Remove(int ID)
		{
			// Removes only the first match and returns at once so the list is not changed during
			// enumeration.
			foreach (OtherSubjectDepartment oitem in List)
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
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectDepartment par son vrai type
		/// </summary>
		/// <param name="item">l'objet OtherSubjectDepartment</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool Contains(OtherSubjectDepartment item)
		{
			// Equality follows OtherSubjectDepartment.Equals, not reference identity.
			foreach (OtherSubjectDepartment oitem in List)
			{
				if (oitem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectDepartment ayant la même valeur de clé primaire/métier.
		/// </summary>
		/// <param name="item">l'Id de l'objet OtherSubjectDepartment</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool Contains(int ID)
		{
			// Matches on department ID only.
			foreach (OtherSubjectDepartment oitem in List)
			{
				if (oitem.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}



		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectDepartment par son vrai type
		/// Dans la liste des objets supprimés.
		/// </summary>
		/// <param name="item">l'objet OtherSubjectDepartment</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool ContainsDeleted(OtherSubjectDepartment item)
		{
			// Looks in deletedList, the items removed since the last save.
			foreach (OtherSubjectDepartment oitem in deletedList)
			{
				if (oitem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectDepartment ayant la même valeur de clé primaire/métier.
		/// Dans la liste des objets supprimés.
		/// </summary>
		/// <param name="item">l'Id de l'objet OtherSubjectDepartment</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool ContainsDeleted(int ID)
		{
			foreach (OtherSubjectDepartment oitem in deletedList)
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
		/// Private so only the factories create it; MarkAsChild makes it save with its parent.
		/// </summary>
		private OtherSubjectDepartmentsCollection()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}

		internal static OtherSubjectDepartmentsCollection NewOtherSubjectDepartmentsCollection()
		{
			return new OtherSubjectDepartmentsCollection();
		}

		internal static OtherSubjectDepartmentsCollection GetOtherSubjectDepartmentsCollection(OtherSubject parent)
		{
			// Yields null if the session returns a list of another type.
			return Session.Session2.Instance().GetList(new Criteria(parent.ID)) as OtherSubjectDepartmentsCollection;
		}
		#endregion

		#region Data Access

		protected override void DataPortal_Fetch(object criteria)
		{
			// A criteria of another type becomes null and the next line throws.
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

					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectOtherSubjectDepartmentsByOtherSubjectIDOnOtherSubjectID", parentID)))
					{
						try
						{
							while (reader.Read())
							{
								// Rows bypass Add, so duplicate rows are kept.
								List.Add(OtherSubjectDepartment.GetOtherSubjectDepartment(reader));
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
			/// -1 marks an unset parent ID.
			/// </summary>
			public int mParentID = -1;

			public Criteria(int parentID)
				: base(typeof(OtherSubjectDepartmentsCollection))
			{
				mParentID = parentID;
			}
		}
		#endregion
	}
	#endregion
}
