/*
 * Labels an occurrence by its number and report type name. Root and leaf share one filter on
 * Occurrence.ID and the fields Occurrence.Number and Occurrence.ReportTypeID.Name. Both labels are
 * therefore built the same way: column 0 and column 1 joined with ' - '. The root label is
 * replaced on every root call; the leaf label is set only while it is empty.
 */
using System;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public class OccurrenceFriendlyNameFetcher : FriendlyNameFetcher2
	{
		protected int mOccurrenceId;

		#region Constructor
		
		public OccurrenceFriendlyNameFetcher(int occurrenceId)
		{
			mOccurrenceId = occurrenceId;
		}

		#endregion
		
		protected override string Context
		{
			get
			{
				return "Occurrence";
			}
		}

		protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
		{
			if( identifierType == IdentifierType.Root)
			{
				string num = reader.GetString(0);
				string reportType = reader.GetString(1);
				// Number is read as a string, so OCC-7 and Fall give OCC-7 - Fall.
				mRootIdentifier = string.Format("{0} - {1}", num, reportType);
				return;
			}
			if( identifierType == IdentifierType.Leaf && string.IsNullOrEmpty(mLeafIdentifier) )
			{
				string num = reader.GetString(0);
				string reportType = reader.GetString(1);
				mLeafIdentifier = string.Format("{0} - {1}", num, reportType);
				return;
			}
		}

		protected override OblaVo.Filters.Conditions.Condition CreateRootFilter()
		{
			return new OblaVo.Filters.Conditions.SimpleCondition("Occurrence.ID", 
				OblaVo.Filters.Conditions.Operator.Equals,
				mOccurrenceId);
		}

		protected override string[] CreateRootFields()
		{
			return new System.Collections.Generic.List<string>() { "Occurrence.Number", "Occurrence.ReportTypeID.Name" }.ToArray();
		}

		protected override OblaVo.Filters.Conditions.Condition CreateLeafFilter()
		{
			return CreateRootFilter();
		}

		protected override string[] CreateLeafFields()
		{
			return CreateRootFields();
		}
	}
}
