using System;
using System.Collections;

using CSLA;
using CSLA.Data;

using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;

using OblaVo.Bacchus.BusinessObjects.Common;


namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// PersonReviewTypesList business object (PersonReviewType _objects collection).
	/// </summary>
	/// <remarks>
	/// <p><list type="bullet">
	///   <item>
	///   <term><b>Generator version:</b></term>
	///   <description>2.3.0.0</description>
	///   <term><b>Template file:</b></term>
	///   <description>BusinessCollectionNameTable.CSLA.MultiDB.cst</description></item>
	///   <item>
	///   <term><b>Template file:</b></term>
	///   <description>ReferenceManagerSupport.xml</description>
	///   </item>
	/// </list></p>
	/// </remarks>
	[Serializable]
	public class PersonReviewTypesList : ManagedListBase
	{
		/// <summary>
		/// The constructor is private, so lists come only from the factory methods.
		/// </summary>
		private PersonReviewTypesList()
		{
		}

		#region Business Methods

		/// <summary>
		/// Gets a <see cref="PersonReviewType" /> from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="PersonReviewType" /> item.</param>
		/// <value>The <see cref="PersonReviewType" /> in the collection.</value>
		public PersonReviewType this[int index]
		{
			get { return List[index] as PersonReviewType; }
		}

		/// <summary>
		/// Adds a <see cref="PersonReviewType" /> to the collection.
		/// </summary>
		/// <param name="type"><see cref="PersonReviewType" /> to add to the collection.</param>
		public void Add(PersonReviewType type)
		{
			base.Add(type);
		}

		/// <summary>
		/// Removes a <see cref="PersonReviewType" /> from the collection.
		/// </summary>
		/// <param name="type"><see cref="PersonReviewType" /> to remove from the collection.</param>
		public void Remove(PersonReviewType type)
		{
			base.Remove(type);
		}

		/// <summary>
		/// Returns true if the <see cref="PersonReviewType" /> exists in the collection.
		/// </summary>
		/// <param name="type"><see cref="PersonReviewType" /> to evaluate.</param>
		/// <returns>true if the <see cref="PersonReviewType" /> exists in the collection, otherwise false.</returns>
		public bool Contains(PersonReviewType type)
		{
			return base.Contains(type);
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="PersonReviewTypesList" /> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="PersonReviewTypesList" />.</returns>
		public static PersonReviewTypesList NewPersonReviewTypesList()
		{
			PersonReviewTypesList list = new PersonReviewTypesList();
			list.RegisterToChannel("PersonReviewType");
			return list;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="PersonReviewTypesList" /> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="PersonReviewTypesList" />.</returns>
		public static PersonReviewTypesList GetPersonReviewTypesList()
		{
			// A null condition is passed straight to the criteria; what it does depends on the
			// fetch code.
			return GetPersonReviewTypesList(null);
		}

		public static PersonReviewTypesList GetPersonReviewTypesList(Condition searchCondition)
		{

			PersonReviewTypesList list = Session2
				.Instance()
				.GetList(new DefaultCriteria(searchCondition, typeof(PersonReviewTypesList))) as PersonReviewTypesList;

			// The list subscribes to the PersonReviewType channel so it follows edits made
			// elsewhere.
			list.RegisterToChannel("PersonReviewType");
			return list;
		}
		#endregion



		/// <summary>
		/// AddNew creates a type but does not put it in this list; callers must add it.
		/// </summary>
		public override ManagedListItemBase AddNew()
		{
			return PersonReviewType.NewPersonReviewType();
		}

		#region Data Access

		/// <summary>
		/// Gets the select property definitions for select field lists
		/// </summary>
		/// <returns>FieldCollection</returns>
		protected override FieldCollection GetSelectFields()
		{
			return PersonReviewType.GetSelectProperties();
		}


		/// <summary>
		/// Populates a new <see cref="PersonReviewType" /> item with data read from the database.
		/// </summary>
		/// <param name="reader">An open data reader.</param>
		/// <returns>A new <see cref="PersonReviewType"/> item.</returns>
		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			return PersonReviewType.GetPersonReviewType(reader);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			// Lists made through GetNewList are registered to the channel too.
			return NewPersonReviewTypesList();
		}
		#endregion

		#region Metadata Support

		protected override string GetFetchContext()
		{
			return "PersonReviewType";
		}

		#endregion
		#region Child-Parent Reference Support

		#region DoFetchChildren

		protected override System.Collections.IList DoFetchChildren(IReferenceItem parentItem)
		{
			// Children are found by matching the parent ID path against the parent item's ID.
			return GetPersonReviewTypesList(
				new SimpleCondition(GetParentIDPath(), "=", parentItem.ID));
		}

		protected override ManagedListBase DoFetchChildren(int parentID)
		{
			// -1 stands for no parent, so top-level types are fetched with an IS NULL test rather
			// than = -1.
			if (parentID == -1)
				return GetPersonReviewTypesList(
					new SimpleCondition(GetParentIDPath(), Operator.IsNull));
			else
				return GetPersonReviewTypesList(
					new SimpleCondition(GetParentIDPath(), "=", parentID));
		}

		#endregion

		#endregion
	}
}
