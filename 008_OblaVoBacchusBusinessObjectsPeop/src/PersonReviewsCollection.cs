using System;
using System.Collections;

using CSLA;
using CSLA.Data;

using OblaVo.CSLAUtils.Session;
using OblaVo.Bacchus;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Traceability;

using OblaVo.Bacchus.BusinessObjects.Attributes;


namespace OblaVo.Bacchus.BusinessObjects.People
{
	/// <summary>
	/// PersonReviewsCollection business object (PersonReview _objects collection).
	/// </summary>
	/// <remarks>
	/// <p><list type="bullet">
	///   <item>
	///   <term><b>Generator version:</b></term>
	///   <description>2.3.0.0</description>
	///   <term><b>Template file:</b></term>
	///   <description>Children.CSLA.MultiDB.cst</description></item>
	///   <item>
	///   <term><b>Template file:</b></term>
	///   <description>BusinessCollection.CSLA.MultiDB.cst</description></item>
	/// </list></p>
	/// </remarks>
	[Serializable]
	public class PersonReviewsCollection : BacchusBusinessCollectionBase2
	{
		/// <summary>
		/// The constructor is private, so collections come only from the factory methods.
		/// </summary>
		private PersonReviewsCollection()
		{
		}

		#region Business Methods

		/// <summary>
		/// Gets a <see cref="PersonReview" /> from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="PersonReview" /> item.</param>
		/// <value>The <see cref="PersonReview" /> in the collection.</value>
		public PersonReview this[ int index ]
		{
			get { return List[ index ] as PersonReview; }
		}

		/// <summary>
		/// Adds a <see cref="PersonReview" /> to the collection.
		/// </summary>
		/// <param name="item"><see cref="PersonReview" /> to add to the collection.</param>
		public void Add( PersonReview item )
		{
			// AddItem is used so the base collection can link the child and track its state.
			AddItem( item );
		}

		/// <summary>
		/// Adds a new <see cref="PersonReview" /> to the collection.
		/// </summary>
		/// <returns>The newly created <see cref="PersonReview" />.</returns>
		public PersonReview AddNewPersonReview()
		{
			// New reviews get a session-assigned ID before they join the collection.
			PersonReview item = PersonReview.NewPersonReview();
			Add( item );
			return item;
		}

		/// <summary>
		/// Removes a <see cref="PersonReview" /> from the collection.
		/// </summary>
		/// <param name="item"><see cref="PersonReview" /> to remove from the collection.</param>
		public void Remove( PersonReview item )
		{
			// RemoveItem lets the base collection keep removed reviews in deletedList for deletion
			// on save.
			RemoveItem( item );
		}

		/// <summary>
		/// Returns a list of items that were deleted during the save process.
		/// </summary>
		public IList DeletedReviews
		{
			get
			{
				// This exposes the base deletedList directly, so callers see the same live list.
				return this.deletedList;
			}
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="PersonReviewsCollection" /> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="PersonReviewsCollection" />.</returns>
		internal static PersonReviewsCollection NewPersonReviewsCollection()
		{
			return new PersonReviewsCollection();
		}

		/// <summary>
		/// Factory method. Loads a <see cref="PersonReviewsCollection" /> collection.
		/// </summary>
		/// <param name="parent">The parent object.</param>
		/// <returns>A reference to the fetched <see cref="PersonReviewsCollection" />.</returns>
		internal static PersonReviewsCollection GetPersonReviewsCollection(PersonBase parent)
		{
			// Reviews are loaded by the parent person's ID through the session, which uses
			// FetchSprocName.
			return Session2
				.Instance()
				.GetList(new DefaultCriteria(parent.ID, typeof(PersonReviewsCollection))) as PersonReviewsCollection;
		}
		#endregion

		#region Data Access
		/// <summary>
		/// Populates a new <see cref="PersonReview" /> item with data read from the database.
		/// </summary>
		/// <param name="reader">An open data reader.</param>
		/// <returns>A new <see cref="PersonReview"/> item.</returns>
		protected override BacchusBusinessBase2 PopulateChildObject(SafeDataReader reader)
		{
			return PersonReview.GetPersonReview(reader);
		}
		#endregion

		#region Metadata Support
		/// <summary>
		/// Gets the name of the database stored procedure that will bring in the
		/// child business objects to be populated into this collection.
		/// </summary>
		protected override string FetchSprocName
		{
			get
			{
				// This stored procedure must return the columns read in FetchViaColumnNames,
				// including the attachment columns.
				return "SelectPersonReviewsByPersonIDOnPersonID";
			}
		}
		#endregion

		#region Other Collection Classes
		#endregion

		#region Helper Methods

		/// <summary>
		/// Gets the count of the number of overdue reviews.
		/// </summary>
		private int OverdueReviews
		{
			get
			{
				int count = 0;
				// Every item is cast to PersonReview; any other item type would throw here.
				foreach (PersonReview rev in this.List)
				{
					if (rev.IsOverdue)
						count++;
				}
				return count;
			}
		}
		#endregion

		#region Warnings Methods

		internal void CheckWarnings(Warnings warnings)
		{
			// The count is worked out once so the message and the warning condition use the same
			// value.
			int overdueCount = this.OverdueReviews;
			// The warning is active only when at least one review is overdue; for example, a count
			// of 2 is inserted into the message format.
			warnings.Assert("OutstandingReviews",
				string.Format(Strings.GetResourceString("SReviewsOverdueAlert"), overdueCount),
				"ReviewsWarnings",
				overdueCount > 0);
		}

		#endregion
	}
}
