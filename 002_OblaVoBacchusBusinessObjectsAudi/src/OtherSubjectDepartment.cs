/*
 * Holds one department linked to a parent OtherSubject, as a child object saved only through its
 * parent. An instance is built either by the factory overloads, which set the ID and optionally
 * the description, or by GetOtherSubjectDepartment, which loads one reader row and marks the
 * object old. On save, the insert runs only when no row for the same parent and department pair
 * exists. The delete removes that pair. Update parameters carry only the two keys. The text
 * "OtherSubjectDepartment/parent/ID" serves both as the display string and as the hash source.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Security;
using System.Security.Permissions;

using GotDotNet.ApplicationBlocks.Data;
using CSLA;
using CSLA.Core;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Attributes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CommonStructures;

namespace OblaVo.Bacchus.BusinessObjects.Audits
{
	#region OtherSubjectDepartment (editable business object)

	/// <summary>
	/// Un OtherSubjectDepartment est un objet métier fils de OtherSubject représentant un OtherSubjectDepartment composé de ID, DepartmentDescription, OtherSubjectID.Il s'agit d'un objet métier composite qui fait partie d'un OtherSubject.
	/// 
	/// La clé primaire est ID
	/// </summary>
	[Serializable()]
	public class OtherSubjectDepartment : BacchusBusinessBase, IRelationship
	{
		#region Fields

		/// <summary>
		/// Has no setter here: it is filled only by the description constructor or by Fetch, and
		/// stays empty otherwise.
		/// </summary>
		private string mDepartmentDescription = string.Empty;
		#endregion

		#region Properties

		/// <summary>
		/// Pour accéder à la propriété OtherSubjectID
		/// Relation d'appartenance avec le métier OtherSubject
		/// </summary>
		public int OtherSubjectID
		{
			get
			{
				// Not stored separately; it mirrors ParentID, which Fetch sets from the row, so a
				// newly created department carries whatever ParentID the base holds.
				return ParentID;
			}
		}

		/// <summary>
		/// Obtient la valeur de l'attribut DepartmentDescription.
		/// </summary>
		[Visibility(VisibilityTargets.EditableGrid)]
		public string DepartmentDescription
		{
			get
			{
				return mDepartmentDescription;
			}
		}
		#endregion

		#region Mehods
		public override string ToString()
		{
			// Parent 12 and department 5 give "OtherSubjectDepartment/12/5".
			return "OtherSubjectDepartment/" + OtherSubjectID.ToString() + "/" + ID.ToString();
		}

		public override int GetHashCode()
		{
			// Hashes the same text as ToString, so two instances with equal parent and department
			// IDs get equal hash codes.
			return ("OtherSubjectDepartment/" + OtherSubjectID.ToString() + "/" + ID.ToString()).GetHashCode();
		}

		#endregion

		#region Factory Methods and constructors

		/// <summary>
		/// MarkAsChild runs in every construction path, because the other constructors chain here,
		/// so saving always goes through the parent.
		/// </summary>
		private OtherSubjectDepartment()
		{
			/* require use of factory method */
			MarkAsChild();
		}

		internal static OtherSubjectDepartment NewOtherSubjectDepartment()
		{
			return new OtherSubjectDepartment();
		}


		private OtherSubjectDepartment(int departmentID)
			: this()
		{
			// Sets only the key; the description stays empty.
			SetID(departmentID);
		}


		internal static OtherSubjectDepartment NewOtherSubjectDepartment(int departmentID)
		{
			return new OtherSubjectDepartment(departmentID);

		}

		private OtherSubjectDepartment(int departmentID, string description)
			: this(departmentID)
		{
			mDepartmentDescription = description;
		}

		internal static OtherSubjectDepartment NewOtherSubjectDepartment(int departmentID, string description)
		{
			return new OtherSubjectDepartment(departmentID, description);

		}

		internal static OtherSubjectDepartment GetOtherSubjectDepartment(SafeDataReader reader)
		{
			OtherSubjectDepartment item = new OtherSubjectDepartment();
			// Fetch marks the object old, so a loaded row is not inserted again on the next save.
			item.Fetch(reader);
			return item;
		}
		#endregion

		#region Data Access

		private void Fetch(CSLA.Data.SafeDataReader reader)
		{
			SetID(reader.GetInt32("DepartmentID"));

			mDepartmentDescription = reader.GetString("DepartmentDescription");
			// The parent key comes from the row, which is how OtherSubjectID gets its value for
			// loaded items.
			SetParentID(reader.GetInt32("OtherSubjectID"));


			// MarkOld flags the object as existing and unchanged, which steers the later save
			// toward update or delete rather than insert.
			MarkOld();
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Counts rows for this parent and department pair; the result must be an int or the
			// cast fails. Only a count of 0 lets the base insert run, so re-adding an existing
			// link writes nothing.
			int count = (int)helper.ExecuteScalar(args.Transaction, "CountOtherSubjectDepartments", ParentID, ID);
			if (count == 0)
				base.DoInsertUpdate(helper, args);
		}

		protected override void DoDeleteUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Takes the parent key from args.Parent rather than from ParentID.
			helper.ExecuteNonQuery(args.Transaction, "DeleteOtherSubjectDepartmentByPK", args.Parent.ID, ID);
		}

		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			// Looks up the item with the same ID in the parent's department collection; without a
			// parent server object, it returns null.
			if (parentServerObject != null)
				return (parentServerObject as OtherSubject).OtherSubjectDepartmentsCollection.ItemByID(this.ID);
			else return null;
		}
		#endregion

		#region DB parameters

		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			// Inserts use the base parameters, while every other update type is sent only the
			// parent and department keys.
			if (updateType == BusinessBaseUpdateType.Insert)
				return base.GetParametersCollection(updateType);
			else
			{
				ArrayList returnParameters = new ArrayList();

				returnParameters.Add(ConnectionFactory.GetParameter("@OtherSubjectID", OtherSubjectID, -1, "Sql"));

				returnParameters.Add(ConnectionFactory.GetParameter("@DepartmentID", ID, -1, "Sql"));

				return (IDataParameter[])returnParameters.ToArray(typeof(IDataParameter));
			}
		}
		#endregion

		#region Advanced Search Interface Methods

		protected override CSLA.CriteriaBase NewCriteria()
		{
			return new Criteria();
		}
		#endregion
		
		#region Not Saved Advanced Search Methods


		/// <summary>
		/// Left empty, so a refetch reloads nothing for this object.
		/// </summary>
		protected override void ReFetch()
		{
		}
		#endregion

		[Serializable()]
		private class Criteria : CSLA.CriteriaBase
		{
			/// <summary>
			/// This criteria is registered for OtherSubjectDepartment.
			/// </summary>
			public Criteria() : base(typeof(OtherSubjectDepartment))
			{
			}
		}

		#region IRelationship Members
		public override string FriendlyName
		{
			get { return mDepartmentDescription; }
		}

		public string Description
		{
			get { return this.DepartmentDescription; }
		}

		public int TargetID
		{
			get { return this.ID; }
		}

		/// <summary>
		/// The relationship runs from the parent (source) to this department (target).
		/// </summary>
		public int SourceID
		{
			get { return this.OtherSubjectID; }
		}
		#endregion
	}
	#endregion
}
