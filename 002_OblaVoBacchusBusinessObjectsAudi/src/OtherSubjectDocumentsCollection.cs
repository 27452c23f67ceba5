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
	#region OtherSubjectDocumentsCollection (editable child list)

	/// <summary>
	/// Cocontient une liste de objets métiers OtherSubjectDocument.Cette classe n'est accessible qu'à partir des objets de sa classe mère
	/// </summary>
	[Serializable()]
	public class OtherSubjectDocumentsCollection : BacchusBusinessCollectionBase
	{

		#region Properties

		/// <summary>
		/// Pour obtenir un objet OtherSubjectDocument donné en fonction de son index
		/// </summary>
		public OtherSubjectDocument this[int index]
		{
			get
			{
				// Returns null rather than throwing when the entry is not an OtherSubjectDocument.
				return List[index] as OtherSubjectDocument;
			}
		}

		/// <summary>
		/// Pour obtenir un objet OtherSubjectDocument indentifié par son ID.
		/// </summary>
		public OtherSubjectDocument OtherSubjectDocumentByID(int ID)
		{
			// Linear search; returns the first item with this ID or null when none matches.
			foreach (OtherSubjectDocument item in List)
			{
				if (item.ID.Equals(ID))
				{
					return item;
				}
			}
			return null;
		}
		#endregion

		#region region Collection Methodes

		#region Add

		/// <summary>
		/// Permet d'ajouter un objet OtherSubjectDocument à la collection courante
		/// </summary>
		/// <param name="item">OtherSubjectDocument à rajouter</param>
		public void Add(OtherSubjectDocument item)
		{
			// Duplicates are silently ignored.
			if (!Contains(item))
			{
				List.Add(item);
			}
		}

		/// <summary>
		/// Permet d'ajouter un nouveau objet OtherSubjectDocument à la collection courante
		/// </summary>
		public OtherSubjectDocument AddNewOtherSubjectDocument()
		{
			OtherSubjectDocument item = OtherSubjectDocument.NewOtherSubjectDocument();
			Add(item);
			return item;
		}

		public OtherSubjectDocument AddNewOtherSubjectDocument(RODocument document)
		{
			// A null document still adds an empty item.
			OtherSubjectDocument item = OtherSubjectDocument.NewOtherSubjectDocument(document);
			Add(item);
			return item;
		}

		public OtherSubjectDocument AddNewOtherSubjectDocument(int documentID)
		{
			OtherSubjectDocument item = OtherSubjectDocument.NewOtherSubjectDocument(documentID);
			Add(item);
			return item;
		}

		public OtherSubjectDocument AddNewOtherSubjectDocument(int documentID, string description)
		{
			OtherSubjectDocument item = OtherSubjectDocument.NewOtherSubjectDocument(documentID, description);
			Add(item);
			return item;
		}

		#endregion

		#region Remove

		/// <summary>
		/// Permet de retirer un objet OtherSubjectDocument donné de la collection courante
		/// </summary>
		/// <param name="item">L'objet à enlever</param>
		public void Remove(OtherSubjectDocument item)
		{
			// Removing an item that is not present does nothing.
			if (Contains(item))
			{
				List.Remove(item);
			}
		}

		public void Remove(int ID)
		{
			// Removes only the first match and returns at once so the list is not changed during
			// enumeration.
			foreach (OtherSubjectDocument oitem in List)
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
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectDocument par son vrai type
		/// </summary>
		/// <param name="item">l'objet OtherSubjectDocument</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool Contains(OtherSubjectDocument item)
		{
			// Equality follows OtherSubjectDocument.Equals.
			foreach (OtherSubjectDocument oitem in List)
			{
				if (oitem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectDocument ayant la même valeur de clé primaire/métier.
		/// </summary>
		/// <param name="item">l'Id de l'objet OtherSubjectDocument</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool Contains(int ID)
		{
			foreach (OtherSubjectDocument oitem in List)
			{
				if (oitem.ID.Equals(ID))
				{
					return true;
				}
			}
			return false;
		}



		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectDocument par son vrai type
		/// Dans la liste des objets supprimés.
		/// </summary>
		/// <param name="item">l'objet OtherSubjectDocument</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool ContainsDeleted(OtherSubjectDocument item)
		{
			// Looks in deletedList, the items removed since the last save.
			foreach (OtherSubjectDocument oitem in deletedList)
			{
				if (oitem.Equals(item))
				{
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Permet de ramener si la collection courante contient ou non un objet OtherSubjectDocument ayant la même valeur de clé primaire/métier.
		/// Dans la liste des objets supprimés.
		/// </summary>
		/// <param name="item">l'Id de l'objet OtherSubjectDocument</param>
		/// <returns>true s'il est contenu, false sinon.</returns>
		public bool ContainsDeleted(int ID)
		{
			foreach (OtherSubjectDocument oitem in deletedList)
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
		private OtherSubjectDocumentsCollection()
		{
			AllowSort = true;
			AllowFind = true;
			MarkAsChild();
		}

		internal static OtherSubjectDocumentsCollection NewOtherSubjectDocumentsCollection()
		{
			return new OtherSubjectDocumentsCollection();
		}

		internal static OtherSubjectDocumentsCollection GetOtherSubjectDocumentsCollection(OtherSubject parent)
		{
			// Yields null if the session returns a list of another type.
			return Session.Session2.Instance().GetList(new Criteria(parent.ID)) as OtherSubjectDocumentsCollection;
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

					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(cn, "SelectOtherSubjectDocumentsByOtherSubjectIDOnOtherSubjectID", parentID)))
					{
						try
						{
							while (reader.Read())
							{
								// Rows bypass Add, so duplicate rows are kept.
								List.Add(OtherSubjectDocument.GetOtherSubjectDocument(reader));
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
				: base(typeof(OtherSubjectDocumentsCollection))
			{
				mParentID = parentID;
			}
		}
		#endregion
	}
	#endregion
}
