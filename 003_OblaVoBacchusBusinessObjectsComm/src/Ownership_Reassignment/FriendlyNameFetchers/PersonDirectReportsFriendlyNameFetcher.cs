/*
 * Labels a person's direct-report link. The base person id is what GenerateIdSql builds from
 * Person with the PersonRelatedPerson.PersonID path, the aRelatedPersonID path and the given id.
 * The inherited root lookup then reads that person's FullName. The leaf filter matches
 * Person.PersonRelatedPerson.aRelatedPersonID against the stored id. Leaf rows are formatted as a
 * type name followed by a date, and root rows go to the base.
 */
using System;
using System.Data;
using OblaVo.Filters.Conditions;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment.FriendlyNameFetchers
{
	public class PersonDirectReportsFriendlyNameFetcher : PersonFriendlyNameFetcher
	{
		protected int mRelatedPersonID;
		
		#region Constructor
		
		public PersonDirectReportsFriendlyNameFetcher(int relatedPersonID) : 
			base( FriendlyNameFetcher2.GenerateIdSql("Person", 
			                                         "Person.PersonRelatedPerson.PersonID", 
			                                         "Person.PersonRelatedPerson.aRelatedPersonID", 
			                                         relatedPersonID)  )
		{
			mRelatedPersonID = relatedPersonID;
		}
		
		#endregion
		
		protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Leaf)
			{
				DateTime dueDate = reader.GetDateTime(0);
				string reviewType = reader.GetString(1);

				mLeafIdentifier = string.Format("{0} {1}", reviewType, dueDate);
			}
			else
			{
				base.ReadResults(reader, identifierType);
			}
		}
		
		protected override Condition CreateLeafFilter()
		{
			return new SimpleCondition("Person.PersonRelatedPerson.aRelatedPersonID", 
				Operator.Equals,
				mRelatedPersonID);
		}
	}
}
