/*
 * Holds the view status of a document revision: whether its file can be viewed, its reference, and
 * the details of the revision that is currently active. An instance is filled either from a
 * dictionary of status values or by running the SelectDocumentRevisionStatusByRevisionID
 * procedure. That procedure returns two result sets: the first describes the requested revision
 * and the second the active one. UpdateCurrentToActive then lets callers copy the active
 * revision's values over the current ones.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.CSLAUtils.Session;

using OblaVo.Bacchus.Core;

using CSLA;
using CSLA.Data;



namespace OblaVo.Bacchus.BusinessObjects.Common
{
	[Serializable]
	public class DocumentRevisionStatus : BacchusReadOnlyBase
	{
		private bool mCanViewFile = false;
		private bool mActiveRevCanViewFile = false;
		private int mActiveRevisionID = -1;
		private string mCurrentRevisionReference = string.Empty;
		private string mActiveRevReference = string.Empty;
		private string mActiveRevName = string.Empty;
		private string mActiveRevPath = string.Empty;

		private DocumentRevisionStatus() : base()
		{
			
		}

		#region Business Properties

		public bool CanViewFile
		{
			get 
			{
				return mCanViewFile;
			}
		}

		public int ActiveRevisionID
		{
			get
			{
				return mActiveRevisionID;
			}
		}

		public string ActiveRevName
		{
			get
			{
				return mActiveRevName;
			}
		}

		/// <summary>
		/// Returns the text after the first hyphen, or the whole name if it has none; for example
		/// "12-Spec" gives "Spec" and "A-B-C" gives "B-C".
		/// </summary>
		public string ActiveRevTitle
		{
			get
			{
				if (mActiveRevName.IndexOf('-') > -1)
				{
					return mActiveRevName.Substring(mActiveRevName.IndexOf('-') + 1);                        
				}
				else
				{
					return mActiveRevName;
				}
			}
		}

		public string ActiveRevPath
		{
			get
			{
				return mActiveRevPath;
			}
		}

		public string ActiveRevReference
		{
			get
			{
				return mActiveRevReference;
			}
		}

		public bool ActiveRevCanViewFile
		{
			get
			{
				return mActiveRevCanViewFile;
			}
		}

		public string CurrentRevisionReference
		{
			get 
			{
				return mCurrentRevisionReference;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// A null dictionary or a missing key leaves the defaults in place (false, -1, empty). The
		/// values must be a boxed bool, int and string, or the casts throw. Active-revision fields
		/// are never set here.
		/// </summary>
		private void ApplyStatusValues(ListDictionary dictionary)
		{
			if (dictionary == null)
				return;

			if (dictionary.Contains("CanViewFile"))
				mCanViewFile = (bool)dictionary["CanViewFile"];

			if (dictionary.Contains("ActiveRevisionID"))
				mActiveRevisionID = (int)dictionary["ActiveRevisionID"];
            
			if (dictionary.Contains("CurrentRevisionReference"))
				mCurrentRevisionReference = (string)dictionary["CurrentRevisionReference"];
		}


		/// <summary>
		/// When the object came from a dictionary, the active values are still their defaults, so
		/// this sets CanViewFile to false and the reference to empty.
		/// </summary>
		public void UpdateCurrentToActive()
		{
			mCanViewFile = mActiveRevCanViewFile;
			mCurrentRevisionReference = mActiveRevReference;

		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// revisionID is not used; the state comes only from statusValues.
		/// </summary>
		public static DocumentRevisionStatus NewDocumentRevisionStatus(int revisionID, ListDictionary statusValues)
		{
			DocumentRevisionStatus rev = new DocumentRevisionStatus();
            rev.ApplyStatusValues(statusValues);

            
			return rev;
		}

		public static DocumentRevisionStatus GetDocumentRevisionStatus(int revisionID)
		{
			DocumentRevisionStatus rev;
			
            // When SessionCallRequired is true, the object is obtained through Session2 with
            // criteria carrying the revision id and type; otherwise it is read directly below.
            if (SessionCallRequired)
				rev = Session2.Instance().GetObject(new DefaultCriteria(revisionID, typeof(DocumentRevisionStatus))) as DocumentRevisionStatus;
			else
			{
				rev = new DocumentRevisionStatus();
				rev.Fetch(revisionID);
			}

		      
			return rev;
		}

		#endregion

		#region Data Access


		protected override void Fetch(int fetchID)
		{
			using (IDbConnection cn = CreateConnection())
			{
				cn.Open();

				try
				{
					AdoHelper adoHlpr = AdoHelper.CreateHelper(Provider);

					//The first read will be for the ItemCount and CurrentRevisionReference

					using (SafeDataReader reader = new SafeDataReader(adoHlpr.ExecuteReader(cn, FetchSProcName, new object[] { fetchID })))
					{
						try
						{
							Fetch(reader, true);
						}
						finally
						{
							reader.Close();
						}
					}
				}
				finally
				{
					cn.Close();
				}
			}
		}

		protected override void Fetch(SafeDataReader reader, bool textBased)
		{
			if (reader.Read())
			{
				mCanViewFile = reader.GetInt32("ItemCount") > 0;
				mCurrentRevisionReference = reader.GetString("RevisionReference");
			}

			// Moves to the second result set, so the first must be read before it. If either set
			// has no row, its fields keep their defaults.
			reader.NextResult();

			if (reader.Read())
			{
				mActiveRevisionID = reader.GetInt32("ActiveRevID");
				mActiveRevName = reader.GetString("ActiveRevName");
				mActiveRevPath = reader.GetString("ActiveRevPath");
				mActiveRevReference = reader.GetString("ActiveRevReference");
				mActiveRevCanViewFile = reader.GetInt32("ActiveRevItemCount") > 0;
			}
			
		}

		protected override string FetchSProcName { get { return "SelectDocumentRevisionStatusByRevisionID"; } }
		#endregion
	}
}
