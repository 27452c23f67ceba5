/*
 * Loads the settings a document type supplies when a document is created: a suggested next number,
 * the attachment storage paths and the approval template. The static Get, Begin and End methods
 * pass a Criteria to the session, and the server-side DataPortal_Fetch handles it on one open
 * connection. Each of its three sections runs only when its Criteria flag is set, and each sets
 * its matching Has flag. The number section reads the sequence prefix and the highest stored
 * number, then passes both through CalculateNextNumber. That method uses IncrementDocumentNumber
 * as a regex evaluator to add one while keeping the zero padding. Sections that are not requested
 * leave their properties at the field defaults.
 */
using System;
using System.Data;
using GotDotNet.ApplicationBlocks.Data;
using System.Text.RegularExpressions;
using System.Data.SqlClient;

using CSLA;
using CSLA.Data;

using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;

namespace OblaVo.Bacchus.BusinessObjects.Documents
{
	[Serializable]
	public class DocumentTypeSettingsFetcher : BacchusReadOnlyBase
	{
		#region Constructor

		public DocumentTypeSettingsFetcher() { /* Required by Mobile Object Framework. */ }

		#endregion

		#region Criteria

		[Serializable]
		public class Criteria : CriteriaBase
		{
			public bool mSuggestNumber = false;
			public bool mFetchStorageOptions = false;
			public bool mFetchApprovers = false;

			/// <summary>
			/// -1 is the default until the constructor overwrites it with the caller's type ID.
			/// </summary>
			public int mDocumentTypeID = -1;

			public Criteria(int typeID, 
				bool suggestNumber, 
				bool storageOptions, 
				bool fetchApprovers): base(typeof(DocumentTypeSettingsFetcher))
			{
				mDocumentTypeID = typeID;
				mSuggestNumber = suggestNumber;
				mFetchStorageOptions = storageOptions;
				mFetchApprovers = fetchApprovers;
			}
		}

		#endregion

		#region Business Properties and Methods
		//declare members
		private string mDocumentNumber = string.Empty;

		/// <summary>
		/// These defaults remain when storage options are not requested, when the type row is
		/// missing, or when storage is SystemManagedEmbed (the paths only).
		/// </summary>
		private FileStorageType mStorageType = FileStorageType.Linked;

		private string mDefaultDraftPath = string.Empty;
		private bool mDraftUseUniqueFolder = false;
		private string mDefaultActivePath = string.Empty;
		private bool mActiveUseUniqueFolder = false;
		private string mDefaultInactivePath = string.Empty;
		private bool mInactiveUseUniqueFolder = false;
		private string mDefaultObsoletePath = string.Empty;
		private bool mObsoleteUseUniqueFolder = false;

		private bool mHasNumber = false;
		private bool mHasAttachmentSettings = false;
		private bool mHasApprovers = false;

		private ApprovalTemplate mApprovalTemplate = null;

		public bool HasNumber
		{ get { return mHasNumber;} }

		public bool HasAttachmentSettings
		{ get { return mHasAttachmentSettings;} }

		public bool HasApprovers
		{ get { return mHasApprovers;} }

		public string DocumentNumber
		{ get { return mDocumentNumber;} }

		public FileStorageType StorageType
		{ get { return mStorageType;} }

		public string DefaultDraftPath
		{ get { return mDefaultDraftPath;} }

		public string DefaultActivePath
		{ get { return mDefaultActivePath;} }

		public string DefaultInactivePath
		{ get { return mDefaultInactivePath;} }

		public string DefaultObsoletePath
		{ get { return mDefaultObsoletePath;} }

		public bool DraftUseUniqueFolder
		{ get { return mDraftUseUniqueFolder;} }

		public bool ActiveUseUniqueFolder
		{ get { return mActiveUseUniqueFolder;} }

		public bool InactiveUseUniqueFolder
		{ get { return mInactiveUseUniqueFolder;} }

		public bool ObsoleteUseUniqueFolder
		{ get { return mObsoleteUseUniqueFolder;} }

		public ApprovalTemplate ApprovalTemplate
		{ get { return mApprovalTemplate; } }

        /// <summary>
        /// The prefix is removed from fullNumber, and numberToReplace is used as a regex pattern
        /// over the rest; the result is then re-prefixed. For example, "DOC-0099" with prefix
        /// "DOC-" and pattern "0099" becomes "0099", then "0100", then "DOC-0100". Replace removes
        /// every occurrence of the prefix, not only the leading one.
        /// </summary>
        private string CalculateNextNumber(string fullNumber, string numberToReplace, string prefix)
        {
            return string.Format("{0}{1}",
                prefix,
                Regex.Replace(
                     string.IsNullOrEmpty(prefix) ? fullNumber : fullNumber.Replace(prefix, ""),
                    numberToReplace,
                    new MatchEvaluator(IncrementDocumentNumber)));
        }

        /// <summary>
        /// Called from CalculateNextNumber by Regular Expression's replace function to calculate the next document number.  
        /// Parameter 'match' refers to the current document number.
        /// </summary>
        public string IncrementDocumentNumber(Match match)
        {
            if (match.Success)
            {
                // The original width is kept so that leading zeros survive the increment. The
                // matched text must parse as an int, or int.Parse throws.
                int numLength = match.Value.Length;
                int num = int.Parse(match.Value);

                num++;
                String newNum = num.ToString();
                // For "0099", the value 100 gives offset 4 - 3 = 1, so it is padded to "0100". For
                // "999", the value 1000 gives a negative offset, so no padding is added and the
                // number grows a digit.
                int digitOffset = numLength - newNum.Length;

                if (digitOffset > 0)
                    newNum = newNum.PadLeft(newNum.Length + digitOffset, '0');

                return newNum;
            }
            return string.Empty;
        }

		#endregion

		#region Synchronous Root Data Access

		/// <summary>
		/// Begin and End form an async pair. End casts directly, so a result of another type
		/// throws, whereas the synchronous Get uses "as" and yields null instead.
		/// </summary>
		public static IAsyncResult BeginGetDocumentTypeSettingsFetcher(int documentTypeID,
			bool suggestNumber,
			bool fetchAttachmentOptions,
			bool fetchApprovers,
			AsyncCallback completeCallback, object state)
		{
			return OblaVo.CSLAUtils.Session.Session2.Instance().BeginGetObject(new Criteria(documentTypeID,
				suggestNumber,
				fetchAttachmentOptions,
				fetchApprovers), completeCallback, state);
		}

		public static DocumentTypeSettingsFetcher GetDocumentTypeSettingsFetcher(int documentTypeID,
			bool suggestNumber,
			bool fetchAttachmentOptions,
			bool fetchApprovers)
		{
			return OblaVo.CSLAUtils.Session.Session2.Instance().GetObject(new Criteria(documentTypeID,
				suggestNumber,
				fetchAttachmentOptions,
				fetchApprovers)) as DocumentTypeSettingsFetcher;
		}

		public static DocumentTypeSettingsFetcher EndGetDocumentTypeSettingsFetcher(IAsyncResult ar)
		{
			return (DocumentTypeSettingsFetcher)OblaVo.CSLAUtils.Session.Session2.Instance().EndGetObject(ar);
		}

		#endregion

		#region Data Access
		/// <summary>
		/// Called by the server-side DataPortal to fetch the settings of a document type.
		/// </summary>
		protected override void DataPortal_Fetch(object criteria)
		{
			// A non-Criteria argument gives null here, and the first flag access then throws.
			Criteria crit = criteria as Criteria;

			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();

				try
				{
					AdoHelper helper = GotDotNet.ApplicationBlocks.Data.AdoHelper.CreateHelper(this.Provider);

					//	Get the Automatic Number (if one exists)
					if (crit.mSuggestNumber)
					{
						// The flag is set before any lookup, so it is true even when the fallback
						// number is used.
						mHasNumber = true;

						string prefix = string.Empty;
						object value = helper.ExecuteScalar(cn,
							"SelectDocumentNumberSequencePrefixByDocumentTypeID",
							crit.mDocumentTypeID);

						// With no prefix row, the prefix stays empty. A DBNull value would also
						// give an empty string through ToString.
						if (value != null)
						{
							prefix = value.ToString();
						}

						//	Set up the parameters
						IDataParameter pPrefix = ConnectionFactory.GetParameter("@Prefix",
							prefix,
							string.Empty,
							"Sql");


						//	Get the Highest Number by Prefix
						using (SafeDataReader reader = new SafeDataReader(
							helper.ExecuteReader(cn, "SelectHighestDocumentNumberByPrefix", pPrefix)))
						{
							// When no number with this prefix exists, numbering starts at 1
							// without padding, for example "DOC-1".
							if (reader.Read())
								mDocumentNumber = CalculateNextNumber(
									reader.GetString("Number"),
									reader.GetString("MaxNumber"),
									prefix);
							else
								mDocumentNumber = string.Format("{0}1", prefix);
						}
					}

					//	Fetch the Attachment Options
					if (crit.mFetchStorageOptions)
					{
						// The flag is set even if no type row is read, in which case every storage
						// property keeps its default.
						mHasAttachmentSettings = true;
						using (SafeDataReader reader = new SafeDataReader(
							helper.ExecuteReader(cn, "SelectDocumentTypeByPK", crit.mDocumentTypeID)))
						{
							if (reader.Read())
							{
								FetchAttachmentOptions(reader);
							}
						}
					}

					//	Get the Approval Template
					if (crit.mFetchApprovers)
					{
						int approvalTemplateID = -1;

						//	Step 1: The ApprovalTemplateID of this DocumentType
						object unProcessedValue =
							helper.ExecuteScalar(cn, "SelectApprovalTemplateIDByDocumentTypeID",
							crit.mDocumentTypeID);
						// Null and DBNull both mean the type has no template, and -1 then stays as
						// the sentinel. Any other value must be a boxed int for the cast to
						// succeed.
						if (unProcessedValue != null && unProcessedValue != DBNull.Value)
							approvalTemplateID = (int)unProcessedValue;

						if (approvalTemplateID != -1)
						{
							mHasApprovers = true;
							// The template is loaded through its own factory rather than through
							// the reader used here.
							mApprovalTemplate = ApprovalTemplate.GetApprovalTemplate(approvalTemplateID);
						}
					}
				}
				finally
				{
					// The connection is closed even when a query throws; the using block then
					// disposes it.
					cn.Close();
				}
			}
		}

		/// <summary>
		///		Fetch the Attachment Options
		/// </summary>
		private void FetchAttachmentOptions(SafeDataReader reader)
		{
			mStorageType = (FileStorageType)reader.GetInt32("AttachmentStorageType");

			// Embedded storage has no folder paths, so the path and unique-folder columns are read
			// only for the other storage types.
			if (mStorageType != FileStorageType.SystemManagedEmbed)
			{
				mDefaultDraftPath = reader.GetString("DraftDefaultPath");
				mDraftUseUniqueFolder = reader.GetBoolean("DraftUseUniqueFolder");

				mDefaultActivePath = reader.GetString("ActiveDefaultPath");
				mActiveUseUniqueFolder = reader.GetBoolean("ActiveUseUniqueFolder");

				mDefaultInactivePath = reader.GetString("InactiveDefaultPath");
				mInactiveUseUniqueFolder = reader.GetBoolean("InactiveUseUniqueFolder");

				mDefaultObsoletePath = reader.GetString("ObsoleteDefaultPath");
				mObsoleteUseUniqueFolder = reader.GetBoolean("ObsoleteUseUniqueFolder");
			}
		}
		#endregion
	}
}
