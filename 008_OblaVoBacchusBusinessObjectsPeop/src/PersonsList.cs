using System;

using CSLA;
using CSLA.Data;

using OblaVo.Filters.Conditions;
using OblaVo.QueryBuilder;
using OblaVo.CSLAUtils.Session;
using OblaVo.Utilities;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;

using OblaVo.Bacchus.BusinessObjects.Attributes;



namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// PersonsList business object (Person _objects collection).
	/// </summary>
	/// <remarks>
	/// <p><list type="bullet">
	///   <item>
	///   <term><b>Generator version:</b></term>
	///   <description>2.3.0.0</description>
	///   <term><b>Template file:</b></term>
	///   <description>BusinessCollectionNameLink.CSLA.MultiDB.cst</description></item>
	///   <item>
	///   <term><b>Template file:</b></term>
	///   <description>Multi.BusinessCollectionClassificationSupport.Version1.cst</description>
	///   </item>
	///   <item>
	///   <term><b>Template file:</b></term>
	///   <description>ReferenceManagerSupport.xml</description>
	///   </item>
	/// </list></p>
	/// </remarks>
	[Serializable]
	[ItemType(typeof(Person))]
	public class PersonsList : BacchusRootCollectionBase2
	{
		#region Business Methods

		/// <summary>
		/// Gets a <see cref="Person" /> from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="Person" /> item.</param>
		/// <value>The <see cref="Person" /> in the collection.</value>
		public Person this[int index]
		{
			get { return List[index] as Person; }
		}

		/// <summary>
		/// Adds a <see cref="Person" /> to the collection.
		/// </summary>
		/// <param name="person"><see cref="Person" /> to add to the collection.</param>
		public void Add(Person person)
		{
			// Duplicates are ignored: a person already in the list is not added again.
			if (!this.Contains(person))
				List.Add(person);
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Holds the fetch flag for PopulateObject, so it must be set before the base fetch reads
		/// any rows.
		/// </summary>
		private bool _disableLoadCalculatedField = false;

		private PersonsList()
		{
			/* require use of factory methods */
		}

		/// <summary>
		/// Factory method. Creates a new <see cref="PersonsList" /> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="PersonsList" />.</returns>
		public static PersonsList NewPersonsList()
		{
			PersonsList list = new PersonsList();
			list.RegisterToChannel("Person");
			return list;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="PersonsList" /> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="PersonsList" />.</returns>
		public static PersonsList GetPersonsList(Condition condition)
		{
			PersonsList list = Session2
				.Instance()
				.GetList(new DefaultCriteria(condition, typeof(PersonsList))) as PersonsList;

			list.RegisterToChannel("Person");
			return list;
		}

		public static void PagePersonsList(
			Condition condition,
			ListPagedCallback listPaged,
			object state)
		{
			Session2
					.Instance()
					.PageList(new DefaultCriteria(condition, typeof(PersonsList)),
						listPaged, state);
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			// save a reference to the condition to be used when setting up the received data
			DefaultCriteria crit = (DefaultCriteria)criteria;
			// Only a single simple condition can carry the DisableLoadCalculatedField marker;
			// compound conditions never set it.
			if (crit.SearchCondition is SimpleCondition)
			{
				SimpleCondition simpleCondition = (SimpleCondition)crit.SearchCondition;
				// Values[0] must exist; the flag is set only when it is the boolean true.
				_disableLoadCalculatedField = simpleCondition.FieldName == "DisableLoadCalculatedField"
					&& simpleCondition.Values[0].Equals(true);
			}

			// When the marker is present it is not a real field, so an empty condition is fetched
			// in its place.
			base.DataPortal_Fetch(_disableLoadCalculatedField
					? new DefaultCriteria(new Condition(), typeof(PersonsList))
			        : criteria);
		}

		protected override void ReplaceCondition(Condition cond)
		{
			// Rewrites the person-is-employee condition before the query is built.
			ConditionUtils.ReplacePersonIsEmployeeCondition(cond);
		}

		#endregion

		#region Data Access


		protected override FieldCollection GetSelectFields()
		{ 
			return Person.GetSelectProperties();
		}

		protected override BacchusBusinessBase2 PopulateObject(SafeDataReader reader)
		{
			// Calculated fields are skipped when the fetch was asked to disable them.
			return Person.GetPerson(reader, _disableLoadCalculatedField);
		}

		protected override BacchusRootCollectionBase2 GetNewList()
		{
			return NewPersonsList();
		}

		#endregion

		#region Metadata Support

		protected override string GetFetchContext()
		{
			return "Person";
		}

		public override void ApplyList(RootCollectionBase collection)
		{
			// Only another PersonsList can be applied.
			if (!(collection is PersonsList))
				throw new ArgumentException("collection");

			PersonsList source = collection as PersonsList;

			try
			{
				// Adding inside Begin/EndUpdate holds back change notices until the batch is done.
				BeginUpdate();

				foreach (Person p in source)
					Add(p);

				// EndUpdate is skipped if an add throws, but the source is still disposed.
				EndUpdate();
				OnDataLoaded(EventArgs.Empty);
			}
			finally
			{
				// The source list is disposed after use, so callers must not touch it again.
				source.Dispose();
			}
		}

		#endregion

		#region Security Rules

		protected override bool CanViewList()
		{
			// Viewing the list needs the static ViewPerson permission.
			return HasStaticPermission(SecurableCommandID.ViewPerson);
			
		}

		#endregion


		protected override Condition ReplaceViewCondition(Condition fetchCondition, int userID)
		{
			// The fetch condition is narrowed to the people this user is allowed to view.
			return PeopleSecurityUtils.ReplaceViewCondition(fetchCondition, userID);
		}
	}
}
