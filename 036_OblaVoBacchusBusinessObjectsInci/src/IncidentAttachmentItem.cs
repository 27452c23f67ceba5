using System;
using System.Data;
using System.Collections;

using CSLA;
using CSLA.Data;

using GotDotNet.ApplicationBlocks.Data;

using OblaVo.Bacchus.DataAccess;
using OblaVo.Bacchus.BusinessObjects.Common;

using OblaVo.CSLAUtils.Session;

namespace OblaVo.Bacchus.BusinessObjects.Incidents
{
	[Serializable()]
	public class IncidentAttachmentItem : AttachmentItem
	{
		#region Construction and Initialisation

		private IncidentAttachmentItem()
		{	
			MarkAsChild();
		}
		private IncidentAttachmentItem(int ID) : this()
		{
			SetID(ID);
		}		
		#endregion //Construction and Initialisation

		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="IncidentAttachmentItem"/> item.
		/// </summary>
		/// <returns>A reference to the created <see cref="IncidentAttachmentItem"/>.</returns>
		/// <remarks>
		/// Create a new object fill it with default values from the database.
		/// </remarks>
		internal static IncidentAttachmentItem NewIncidentAttachmentItem()
		{
			return new IncidentAttachmentItem(Session2.NewID);

		}

		/// <summary>
		/// Factory method. Loads a <see cref="IncidentAttachmentItem"/> object from the database.
		/// </summary>
		/// <param name="reader">The <see cref="SafeDataReader"/> to 
		/// use when loading the object's properties.</param>
		/// <returns>A reference to the fetched <see cref="IncidentAttachmentItem"/>.</returns>
		internal static IncidentAttachmentItem GetIncidentAttachmentItem(SafeDataReader reader)
		{
			IncidentAttachmentItem sc = new IncidentAttachmentItem();
			sc.Fetch(reader);
			return sc;
		}
		#endregion //Factory Methods

		#region Data Access
		/// <summary>
		/// Loads an <see cref="IncidentAttachmentItem"/> object from the database.
		/// </summary>
		private void Fetch(SafeDataReader reader)
		{
		   SetID(reader.GetInt32("ID"));
		   SetParentID(reader.GetInt32("IncidentAttachmentID"));
		   mAbsolutePath = reader.GetString("AbsolutePath");
		   mRelativePath = reader.GetString("RelativePath");
		   mDisplayFileName = reader.GetString("DisplayFileName");
		   // FileSize is read as a 64-bit value so files over 2 GB fit.
		   mFileSize = reader.GetInt64("FileSize");
		   mExtension = reader.GetString("Extension");
		   // A null ModifiedDate becomes an empty SmartDate, keeping the existing empty-is-min
		   // setting.
		   mModifiedDate = reader.GetSmartDate("ModifiedDate",mModifiedDate.EmptyIsMin);
		   mIsIndex = reader.GetBoolean("IsIndex");
		   mIsEmbedded = reader.GetBoolean("IsEmbedded");
			reader.GetBytes("Version", 0, VersionString, 0, 8);
			mOID = ID;
			MarkOld();		
		}

		protected override void DoInsertUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			// Takes the parent ID from the saving IncidentAttachment; args.Parent must be one or
			// this throws.
			SetParentID(((args.Parent as IncidentAttachment)).ID);	
			base.DoInsertUpdate(helper, args);

		}

		protected override void DoModifyUpdate(AdoHelper helper, UpdateEventArgs args)
		{
			SetParentID(((args.Parent as IncidentAttachment)).ID);
			base.DoModifyUpdate(helper, args);
		}
		protected override BacchusBusinessBase GetServerObject(BacchusBusinessBase parentServerObject)
		{
			if (parentServerObject != null)
				return (parentServerObject as IncidentAttachment).IncidentAttachmentItemsCollection.ItemByID(ID);
			else
				return null;
		}
		
		protected override IDataParameter[] GetParametersCollection(BusinessBaseUpdateType updateType)
		{
			if (updateType == BusinessBaseUpdateType.Delete)
				return base.GetParametersCollection(updateType);
			else
			{
				ArrayList pc = new ArrayList();
				if(updateType == BusinessBaseUpdateType.Modify) //Add the ID as the first parameter into the sproc.
					pc.Add(ConnectionFactory.GetParameter("@ID", ID));
				pc.Add(ConnectionFactory.GetParameter("@AttachmentID", ParentID));
				// Sends PersistedPath rather than mAbsolutePath as the stored absolute path.
				pc.Add(ConnectionFactory.GetParameter("@AbsolutePath", PersistedPath.Trim(), string.Empty));
				pc.Add(ConnectionFactory.GetParameter("@RelativePath", mRelativePath.Trim(), string.Empty));
				pc.Add(ConnectionFactory.GetParameter("@DisplayFileName", mDisplayFileName.Trim(), string.Empty));
				pc.Add(ConnectionFactory.GetParameter("@FileSize", mFileSize));
				pc.Add(ConnectionFactory.GetParameter("@Extension", mExtension.Trim(), string.Empty));
				pc.Add(ConnectionFactory.GetParameter("@ModifiedDate", mModifiedDate.DBValue, null));
				pc.Add(ConnectionFactory.GetParameter("@IsIndex", mIsIndex, null));

				// @UseFileData exists only for updates, between @IsIndex and @FileData, so
				// parameter order differs from an insert.
				if (updateType == BusinessBaseUpdateType.Modify)
					pc.Add(ConnectionFactory.GetParameter("@UseFileData", mPersistCurrentFileData, null));

				pc.Add(ConnectionFactory.GetParameter("@FileData", mFileData, null));
				pc.Add(ConnectionFactory.GetParameter("@IsEmbedded",mIsEmbedded, null));
				
				return (IDataParameter[])(pc.ToArray(typeof(IDataParameter)));
			}
		}		

		protected override CriteriaBase NewCriteria()
		{
			return new Criteria(ID);
		}

		[Serializable()]
		private class Criteria : CriteriaBase
		{
			public int mID = -1;
			public Criteria(int ID) : base(typeof(IncidentAttachmentItem))
			{
				mID = ID;
			}

		}

		protected override void ReFetch()
		{
			//NOTE: We will not have to double check this methods functionality as
			//we do not have identity issues in IncidentAttachment.  To deal with identity
			//issues override DataPortal_Update, perform updates, then call ReFetch.
		}
		#endregion //Data Access

		#region Business Object Specific
		public override string FriendlyName
		{
			get
			{
				// The relative path serves as the display name.
				return this.mRelativePath;
			}
		}
		#endregion //Business Object Specific
	}
}
