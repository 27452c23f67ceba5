using System;
using System.Data;
using CSLA;
using CSLA.Data;
using GotDotNet.ApplicationBlocks.Data;
using OblaVo.Bacchus.DataAccess;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// A read-only list of the signatures stored for one record, identified by its record type and ID.
	/// </summary>
	[Serializable]
	public class SignaturesList : BacchusReadOnlyCollectionBase
	{
		private SignaturesList()
		{
			// Callers may sort and search the fetched list, though its contents stay read-only.
			AllowSort = true;
			AllowFind = true;
		}

		public ROSignature this[int index]
		{
			get { return List[index] as ROSignature; }
		}

		public static SignaturesList GetSignaturesList(SignatureRecordType recordType, int recordID)
		{
			return Session2.Instance().GetList(new Criteria(recordType, recordID)) as SignaturesList;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = (Criteria)criteria;
			using (IDbConnection conn = CreateConnection())
			{
				conn.Open();
				try
				{
					AdoHelper helper = AdoHelper.CreateHelper(Provider);
					// The record type is passed as its int value, the same value the signature
					// insert writes.
					using (SafeDataReader reader = new SafeDataReader(helper.ExecuteReader(conn, CommandType.StoredProcedure, "SelectSignatures",
						ConnectionFactory.GetParameter("@RecordType", (int)crit.RecordType),
						ConnectionFactory.GetParameter("@RecordID", crit.RecordID))))
					{
						// Unlocked only while the fetch fills the list, then locked again so
						// callers cannot add or remove items.
						Locked = false;
						while (reader.Read())
							List.Add(ROSignature.GetROSignature(reader));
						Locked = true;
					}
				}
				finally
				{
					conn.Close();
				}
			}
		}

		[Serializable]
		private class Criteria : CriteriaBase
		{
			/// <summary>
			/// Readonly and serializable, so the criteria cross the data portal unchanged.
			/// </summary>
			public readonly SignatureRecordType RecordType;
			public readonly int RecordID;

			public Criteria(SignatureRecordType recordType, int recordID)
				: base(typeof(SignaturesList))
			{
				RecordType = recordType;
				RecordID = recordID;
			}
		}
	}
}
