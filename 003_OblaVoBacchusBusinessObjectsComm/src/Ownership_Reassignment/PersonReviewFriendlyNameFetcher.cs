/*
 * Labels a person review as its review type name and due date. GenerateIdSql gets Person with the
 * PersonReview.PersonID path, the PersonReview.ID path and the review id. The result is the base
 * person id, whose FullName is the root label. The leaf lookup filters on the review id and reads
 * the due date and the review type name.
 */
using System;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public class PersonReviewFriendlyNameFetcher : PersonFriendlyNameFetcher
	{
		protected int mReviewId;
		
		#region Constructor
		
		public PersonReviewFriendlyNameFetcher(int reviewId) : 
			base( FriendlyNameFetcher2.GenerateIdSql("Person", 
			                                         "Person.PersonReview.PersonID", 
			                                         "Person.PersonReview.ID", 
			                                         reviewId)  )
		{
			mReviewId = reviewId;
		}
		
		#endregion
		
		protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Leaf)
			{
				DateTime dueDate = reader.GetDateTime(0);
				string reviewType = reader.GetString(1);

				// The type comes first although it is read second. The DateTime is written in the
				// current culture's default format.
				mLeafIdentifier = string.Format("{0} {1}", reviewType, dueDate);
			}
			else
			{
				base.ReadResults(reader, identifierType);
			}
		}
		
		override protected OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			// This filter matches the review ID against the review id.
			return new OblaVo.Filters.Conditions.SimpleCondition("Person.PersonReview.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mReviewId);
		}

		override protected string[] CreateLeafFields()
		{
			return new System.Collections.Generic.List<string>() { 
				"Person.PersonReview.DueDate", 
				"Person.PersonReview.ReviewTypeID.Name" }.ToArray();
		}
	}
}
