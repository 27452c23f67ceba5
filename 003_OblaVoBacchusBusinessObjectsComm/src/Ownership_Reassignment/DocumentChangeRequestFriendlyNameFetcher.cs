/*
 * Labels a change request by the document number and revision reference it was raised against,
 * plus its own number. The constructor maps the change request to that revision id and hands it to
 * the revision fetcher, which looks up the document id and the status id that CreateRootFilter
 * uses.
 */
using System.Collections.Generic;
using System.Data;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.Filters.Conditions;
using GotDotNet.ApplicationBlocks.Data;

namespace OblaVo.Bacchus.BusinessObjects.Common.Ownership_Reassignment
{
	public class DocumentChangeRequestFriendlyNameFetcher : DocumentRevisionFriendlyNameFetcher
	{
		protected int mChangeRequestId;
		public DocumentChangeRequestFriendlyNameFetcher(int changeRequestId)
			: base(GenerateIdSql("ChangeRequest", "ChangeRequest.RaisedAgainstRevisionID", "ChangeRequest.ID", changeRequestId))
		{
			mChangeRequestId = changeRequestId;
		}

		protected override void ReadResults(IDataReader reader, IdentifierType identifierType)
		{
			if (identifierType == IdentifierType.Leaf)
			{
				string changeRequestNumber = reader.GetString(0);
				// Reads the field mRootIdentifier, not the RootIdentifier property, so
				// RootIdentifier must be read first; otherwise string.Format puts an empty string
				// in front, giving " - (Change Request Number: 9)".
				mLeafIdentifier = string.Format("{0} - (Change Request Number: {1})", mRootIdentifier, changeRequestNumber);
			}
			else
			{
				// Any type other than Leaf lands here and builds "number (revision reference)"
				// from the two root fields.
				string number = reader.GetString(0);
				string revisionRef = reader.GetString(1);
				mRootIdentifier = string.Format("{0} ({1})", number, revisionRef);
			}
		}
		protected override string LeafContext
		{
			get { return "ChangeRequest"; }
		}
		protected override string Context
		{
			get { return "ChangeRequest"; }
		}

		protected override Condition CreateLeafFilter()
		{
			return new SimpleCondition("ChangeRequest.ID", Operator.Equal, mChangeRequestId);
		}

		protected override string[] CreateLeafFields()
		{
			return new List<string> { "ChangeRequest.Number" }.ToArray();
		}

		protected override Condition CreateRootFilter()
		{
			// The filter uses ChangeRequest paths to match the context. The
			// inherited mStatusId narrows the result to a single revision.
			var condition = new SimpleCondition("ChangeRequest.ID", Operator.Equal, mChangeRequestId);
			// The status id is -1 when the revision status lookup found no row, and then only the
			// change request id filters the query.
			if (mStatusId == -1)
				return condition;
			var andCond = new Condition[] { condition, new SimpleCondition("ChangeRequest.RaisedAgainstRevisionID.StatusID", Operator.Equal, mStatusId) };
			return new Conjunction(andCond);
		}

		protected override string[] CreateRootFields()
		{
			return new List<string> { "ChangeRequest.DocumentID.Number", "ChangeRequest.RaisedAgainstRevisionID.RevisionReference" }.ToArray();
		}
	}
}
