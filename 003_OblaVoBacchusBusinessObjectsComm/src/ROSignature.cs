/*
 * Loads one signature row by column name and exposes it read-only, with display helpers: the
 * completion date as culture short-date text, and the signed time converted to local time
 * alongside the local zone's name and offset.
 */
using System;
using System.Text;
using CSLA;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.QueryBuilder;
using CSLA.Data;
using OblaVo.Bacchus.ServiceClient;
using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Common
{
	/// <summary>
	/// Represents a particular instance of an employee's signature, which can be applied to a signable item in Bacchus.
	/// </summary>
	[Serializable()]
	public class ROSignature : BacchusReadOnlyBase
	{
		private string mDetails = string.Empty;
		private string mSignedItem = string.Empty;
		/// <summary>
		/// MinValue marks a date that was never loaded; CompletedDate shows that case as N/A.
		/// </summary>
		private DateTime mSignedDate = DateTime.MinValue;
		private string mSigner = string.Empty;
        private DateTime mCompletedDate = DateTime.MinValue;

		private ROSignature(){}
		
		public string SignatureName
		{
			get{return mDetails;}
		}

		public string SignedItem
		{
			get{return mSignedItem;}
		}

        public string CompletedDate
        {
            get 
            {
                if (mCompletedDate != DateTime.MinValue)
                {
                    return mCompletedDate.ToString("d");
                }
                else
                {
                    return "N/A";
                }
            }
        }

		public DateTime SignedDate
		{
			get{return mSignedDate;}
		}

		public DateTime SignedDateLocalTime
		{
			// The rebuilt DateTime has unspecified kind, which ToLocalTime treats as UTC, so the
			// stored value is read as UTC whatever kind the reader returned.
			get{return new DateTime(mSignedDate.Ticks).ToLocalTime();}
		}

		public string SignedDateLocalTimeZone
		{
			// Always the standard-time name, even for a date that falls in daylight saving time.
			get{return TimeZone.CurrentTimeZone.StandardName;}
		}

		public TimeSpan SignedDateLocalTimeZoneOffset
		{
			// The offset in force on the signed date, so it includes daylight saving when that
			// date had it.
			get{return TimeZone.CurrentTimeZone.GetUtcOffset(mSignedDate);}
		}

		public string Signer
		{
			get{return mSigner;}
		}

		#region CSLA

		internal static ROSignature GetROSignature(SafeDataReader reader)
		{
			ROSignature sign = new ROSignature();
			sign.Fetch(reader, false);
			return sign;
		}

		/// <summary>
		/// Ignores textBased and always reads by column name.
		/// </summary>
		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			SetID(reader.GetInt32("ID"));
			mDetails = reader.GetString("Details");
			mSignedItem = reader.GetString("SignedItem");
			mSigner = reader.GetString("SignerPersonName");
			mSignedDate = reader.GetDateTime("SignedDate");
            mCompletedDate = reader.GetDateTime("CompletedDate");
		}
		#endregion

	}
}
