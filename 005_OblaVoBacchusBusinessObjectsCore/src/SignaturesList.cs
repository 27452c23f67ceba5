/*
 * Loads the saved signatures of one record as read-only ROSignature items. GetSignaturesList wraps
 * the record type and record ID in a private Criteria and asks the CSLA DataPortal to fetch.
 * DataPortal_Fetch then runs the SelectSignatures stored procedure with those two values, and
 * PopulateROObject turns each row into an item.
 */
namespace OblaVo.Bacchus.BusinessObjects.Core
{
    using System;
    using System.Data;
    using System.Collections.ObjectModel;

    using Csla;
    using Csla.Data;

    using OblaVo.Bacchus.DataAccess;
   


    /// <summary>
    /// A read-only list of the signatures stored for a record
    /// </summary>
    [Serializable]
    public class SignaturesList : BacchusReadOnlyListBase<SignaturesList, ROSignature>
    {

        #region Factory Methods

		#region "GetSignaturesList"
		public static SignaturesList GetSignaturesList(SignatureRecordType recordType, int recordID) {

			return DataPortal.Fetch<SignaturesList>(new Criteria(recordType, recordID));
		}
		#endregion

		#endregion

		#region DataPortal
		protected override string FetchSprocName
		{
			get
			{
				return "SelectSignatures";
			}
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Criteria crit = criteria as Criteria;

			Collection<IDataParameter> parameters = new Collection<IDataParameter>
            {
                ConnectionFactory.GetParameter("RecordType", crit.RecordType),
                ConnectionFactory.GetParameter("RecordID",  crit.RecordID) 
            };


			// The reader is disposed when the using block ends, after Fetch has read from it.
			using (SafeDataReader reader = new SafeDataReader(DatabaseHelper.ExecuteReader(this.FetchSprocName, parameters, this.ConnectionID)))
			{
				Fetch(reader, true);
			}
		}

		protected override ROSignature PopulateROObject(SafeDataReader reader, bool textBased) {

				return ROSignature.GetROSignature(reader);
		}
		#endregion


		#region Criteria
		[Serializable()]
		private class Criteria : CriteriaBase
		{
			private SignatureRecordType mRecordType;

			private int mRecordID = -1;

			/// <summary>
			/// Passing typeof(SignaturesList) to the base tells the DataPortal which type to create
			/// and fetch.
			/// </summary>
			public Criteria(SignatureRecordType recordType, int recordID)
				: base(typeof(SignaturesList))
			{
				mRecordType = recordType;
                mRecordID = recordID;
			}

			public SignatureRecordType RecordType
			{
				get { return mRecordType; }
			}

			public int RecordID {
				get {
					return mRecordID;
				}
			}
		}
		#endregion
    }
}
