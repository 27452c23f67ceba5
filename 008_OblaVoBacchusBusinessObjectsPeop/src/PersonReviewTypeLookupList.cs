using System;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Filters.Conditions;
using OblaVo.Utilities;
using OblaVo.QueryBuilder;

using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Traceability;


namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// PersonReviewTypeLookupList business object (PersonReviewType _roobjects collection).
	/// </summary>
	/// <remarks>
	/// <p><list type="bullet">
	///   <item>
	///   <term><b>Generator version:</b></term>
	///   <description>2.3.0.0</description>
	///   <term><b>Template file:</b></term>
	///   <description>ROChildren.CSLA.MultiDB.cst</description></item>
	///   <item>
	///   <term><b>Template file:</b></term>
	///   <description>ROBusinessCollection.CSLA.MultiDB.cst</description></item>
	/// </list></p>
	/// </remarks>
	[Serializable]
	public class PersonReviewTypeLookupList : BacchusLookupCollectionBase
	{
		/// <summary>
		/// The constructor is private, so lists come only from the factory methods.
		/// </summary>
		private PersonReviewTypeLookupList()
		{
		}

		#region Business Methods

		/// <summary>
		/// Gets a <see cref="ROPersonReviewType" /> from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="ROPersonReviewType" /> item.</param>
		/// <value>The <see cref="ROPersonReviewType" /> in the collection.</value>
		public ROPersonReviewType this[int index]
		{
			get { return List[index] as ROPersonReviewType; }
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="PersonReviewTypeLookupList" /> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="PersonReviewTypeLookupList" />.</returns>
		public static PersonReviewTypeLookupList NewPersonReviewTypeLookupList()
		{
			PersonReviewTypeLookupList list = new PersonReviewTypeLookupList();
			// Every factory subscribes to the PersonReviewType channel, so changes to review types
			// reach this list.
			list.RegisterToChannel("PersonReviewType");
			return list;
		}

		/// <summary>
		/// Factory method. Loads a <see cref="PersonReviewTypeLookupList" /> collection.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="PersonReviewTypeLookupList" />.</returns>
		public static PersonReviewTypeLookupList GetPersonReviewTypeLookupList()
		{
			// The cast result is used without a null check, so a failed fetch throws at
			// RegisterToChannel.
			PersonReviewTypeLookupList list = Session2
				.Instance().GetList(new DefaultCriteria(typeof(PersonReviewTypeLookupList))) as PersonReviewTypeLookupList;
			
			list.RegisterToChannel("PersonReviewType");

			return list;
		}


		/// <summary>
		/// This overload fetches with DynamicCriteria, while the parameterless one uses
		/// DefaultCriteria.
		/// </summary>
		public static PersonReviewTypeLookupList GetPersonReviewTypeLookupList(Condition searchCondition)
		{

			PersonReviewTypeLookupList list = Session2
				.Instance()
				.GetList(new DynamicCriteria(searchCondition, typeof(PersonReviewTypeLookupList))) as PersonReviewTypeLookupList ;

			list.RegisterToChannel("PersonReviewType");

			return list;
		}

		#endregion

		#region Data Access

		/// <summary>
		/// Override this method to return a select list of fields for the tree
		/// </summary>
		/// <returns>The string array of property names</returns>
		protected override FieldCollection GetSelectFields()
		{
			// The select fields come from the read-only type and must match what
			// GetROPersonReviewType reads.
			return ROPersonReviewType.GetSelectProperties();
		}

		/// <summary>
		/// Populates a new <see cref="ROPersonReviewType" /> item with data read from the database.
		/// </summary>
		/// <param name="reader">An open reader.</param>
		/// <returns>A new <see cref="ROPersonReviewType" /> item.</returns>
		protected override BacchusReadOnlyBase PopulateROObject(SafeDataReader reader, bool textBased)
		{
			return ROPersonReviewType.GetROPersonReviewType(reader, textBased);
		}
		#endregion

		#region Metadata Support

		protected override string FetchContext
		{
			// This must match the channel name used at registration.
			get { return "PersonReviewType"; }
		}

		/// <summary>
		/// Gets the name of the database stored procedure that will bring in the
		/// child business objects to be populated into this collection.
		/// </summary>
		protected override string FetchSprocName
		{
			get
			{
				return "SelectPersonReviewTypes";
			}
		}

		#endregion

		#region Quick Add Handling

		/// <summary>
		/// Quick-added objects of any other type give null, so they are not added to this list.
		/// </summary>
		protected override IReferenceItem NewROFromRootObject(BacchusBusinessBase quickAddedObject)
		{

			if (quickAddedObject is PersonReviewType)
			{
				return ROPersonReviewType.NewROPersonReviewType(quickAddedObject as PersonReviewType);
			}
			return null;
		}
		#endregion
	}
}
