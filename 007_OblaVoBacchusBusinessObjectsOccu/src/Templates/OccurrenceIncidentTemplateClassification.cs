using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Security.Permissions;
using Csla;
using Csla.Data;
using Csla.Validation;

// Add new using statements here
using System.Text;
using OblaVo.Bacchus.BusinessObjects.Core;
using OblaVo.Bacchus.DataAccess;
using OblaVo.QueryBuilder;
using OblaVo.Bacchus.BusinessObjects.Occurrences.Classification;
using OblaVo.Bacchus.BusinessObjects.CoreCommon;
namespace OblaVo.Bacchus.BusinessObjects.Occurrences.Templates
{
	/// <summary>
	/// This is a generated <see cref="OccurrenceIncidentTemplateClassification"/> business object.
	/// This class is a child object of <see cref="OccurrenceIncidentTemplate"/> business object.
	/// </summary>
	[Serializable()]
	public class OccurrenceIncidentTemplateClassification : BacchusBusinessBase<OccurrenceIncidentTemplateClassification>, System.Runtime.Serialization.ISerializable, IClassificationItem
	{
		#region Attributes & Properties

		private string mCode;
		private bool mFetchedFromDB = false;
		private int mTempID;
		private int mItemID = -1;
		private string mFullPath = string.Empty;
		private string mListName = string.Empty;
		

		#endregion

		#region General Overrides

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="OccurrenceIncidentTemplateClassification"/> class.
		/// </summary>
		
		public OccurrenceIncidentTemplateClassification()
		{
			/* 
				This is a child object. Use factory method from parent to create instances.
			*/
			MarkAsChild();
		}

		/// <summary>
		/// Copies the identity and display text of the chosen classification item. The row ID is
		/// set later, by SetTempID or on fetch.
		/// </summary>
		public OccurrenceIncidentTemplateClassification(ClassificationItem classificationItem)
			: this()
		{
			mItemID = classificationItem.ID;
			mCode = classificationItem.Code;
			mFullPath = classificationItem.FullName;
			mListName = classificationItem.ListName;
		}

		/// <summary>
		/// Copies only the item identity and display values. The new child starts without the
		/// source's ID, temp ID or fetched flag.
		/// </summary>
		public OccurrenceIncidentTemplateClassification(OccurrenceIncidentTemplateClassification existing)
			: this()
		{
			mItemID = existing.ItemID;
			mCode = existing.mCode;
			mFullPath = existing.mFullPath;
			mListName = existing.ListName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OccurrenceIncidentTemplateClassification"/> class. used in deserialization.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public OccurrenceIncidentTemplateClassification( System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context)
			: this()
		{

			// MarkOld runs first, so the object is treated as existing unless the stream carries
			// IsNew set to true. Entries that are not listed, such as "Version", are ignored.
			MarkOld(); SafeDeserialize(info);
		}

		/// <summary>
		/// Deserializes the specified info.
		/// </summary>
		/// <param name="info">The info.</param>
		private void SafeDeserialize( System.Runtime.Serialization.SerializationInfo info )
		{
			System.Runtime.Serialization.SerializationInfoEnumerator sie = info.GetEnumerator();
			sie.Reset();
			while (sie.MoveNext())
			{
				System.Runtime.Serialization.SerializationEntry e = sie.Current;
				switch (e.Name)
				{
					case "ItemID":
						mItemID = info.GetInt32( "ItemID" );
						break;
					case "Code":
						mCode = info.GetString( "Code" );
						break;
					case "FullPath":
						mFullPath = info.GetString( "FullPath" );
						break;
					case "ListName":
						mListName = info.GetString( "ListName" );
						break;
					case "mFetchedFromDB":
						mFetchedFromDB = info.GetBoolean( "mFetchedFromDB" );
						break;
					case "mTempID":
						mTempID = info.GetInt32("mTempID");
						break;
					case "ID":
						SetID( info.GetInt32( "ID" ) );
						break;
					case "IsDirty":
						// Only a true flag is applied, so a stored false never clears a state set
						// earlier.
						if (info.GetBoolean( "IsDirty" ))
							MarkDirty();
						break;
					case "IsNew":
						if (info.GetBoolean( "IsNew" ))
							MarkNew();
						break;
					case "IsDeleted":
						if (info.GetBoolean( "IsDeleted" ))
							MarkDeleted();
						break;
				}
			}
		}

		/// <summary>
		/// The temporary ID also becomes the object ID, giving unsaved children an identity before
		/// the database assigns one.
		/// </summary>
		internal void SetTempID(int value)
		{
			mTempID = value;
			SetID( value );
		}

		#endregion

		#region Properties

		
		/// <summary>
		/// Gets an item id that is used to uniquely identify this item.
		/// </summary>
		/// <value></value>
		public int ItemID
		{
			get { return mItemID; }
		}

		public string Path
		{
			// For example, a full path "A\B\C" gives "A\B", assuming a backslash separator.
			get { return OblaVo.Utilities.PathUtilities.GetPathMinusLeaf( mFullPath ); }
		}

		public override string FriendlyName
		{
			// A null code leaves only the leaf. A code "X1" with leaf "C" produces "X1 C".
			get { return string.Format( "{0}{1}", mCode != null ? string.Format( "{0} ", mCode ) : "", OblaVo.Utilities.PathUtilities.GetPathLeaf( mFullPath ) ); }
		}

		public string ListName
		{
			get { return mListName; }
			set { mListName = value; }
		}

		public string FullName
		{
			get { return mFullPath; }
		}

		public string Code
		{
			get { return mCode; }
		}

		#endregion

		#region Display Values

		internal void SetDisplayValues( string listName, string code, string fullPath )
		{
			mListName = listName;
			mCode = code;
			mFullPath = fullPath;
		}

		#endregion

		#region static methods

		internal static OccurrenceIncidentTemplateClassification NewOccurrenceIncidentTemplateClassification(ClassificationItem classificationItem)
		{
			OccurrenceIncidentTemplateClassification child = new OccurrenceIncidentTemplateClassification(classificationItem);
			
			return child;
		}
		
		internal static OccurrenceIncidentTemplateClassification NewOccurrenceIncidentTemplateClassification( OccurrenceIncidentTemplateClassification existing )
		{
			OccurrenceIncidentTemplateClassification child = new OccurrenceIncidentTemplateClassification( existing );

			return child;
		}

		/// <summary>
		/// Gets a <see cref="OccurrenceIncidentTemplateClassification"></see> item from the data source.
		/// </summary>
		/// <param name="reader"><see cref="SafeDataReader"></see> object that allow us to populated this items properties.</param>
		/// <returns>a <see cref="OccurrenceIncidentTemplateClassification"></see> object.</returns>
		internal static OccurrenceIncidentTemplateClassification GetOccurrenceIncidentTemplateClassification(SafeDataReader reader)
		{
			OccurrenceIncidentTemplateClassification obj = new OccurrenceIncidentTemplateClassification();
			// Do not fetch owner attributes.
			obj.Fetch( reader, true );
			// Marks the item as already persisted. GetServerObject uses this to look it up on the
			// parent template.
			obj.mFetchedFromDB = true;
			return obj;
		}

		#endregion

		#region Child specific stuff

		/// <summary>
		/// Empty on purpose. A child is refreshed through its parent rather than on its own.
		/// </summary>
		protected override void ReFetch()
		{
		}

		#region ISerializable

		/// <summary>
		/// Called by .NET serialization methods when storing object in the memory.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
		{
			info.AddValue( "mFetchedFromDB", mFetchedFromDB );
			// The scheme version is written but never read back, because SafeDeserialize has no
			// case for "Version".
			info.AddValue( "Version", 1 ); // store the version of the serialization scheme
			info.AddValue( "ItemID", mItemID );
			info.AddValue( "Code", mCode );
			info.AddValue( "FullPath", mFullPath );
			info.AddValue( "ListName", mListName );

			// Add our properties to the SerializationInfo object:
			info.AddValue( "ID", ID );
			// The cast calls the CSLA base IsDirty.
			info.AddValue( "IsDirty", ( (Csla.Core.BusinessBase)this ).IsDirty );
			info.AddValue( "IsNew", IsNew );
			info.AddValue( "IsDeleted", IsDeleted );
			info.AddValue( "mTempID", mTempID );
		}

		#endregion

		protected override void CopyValuesFrom( OccurrenceIncidentTemplateClassification dbObj )
		{
			mItemID = dbObj.ItemID;
			mCode = dbObj.mCode;
			mListName = dbObj.ListName;
			mFullPath = dbObj.mFullPath;
		}

		protected override OccurrenceIncidentTemplateClassification GetServerObject( IBacchusGenericBusinessBase parentServerObject )
		{
			var itc = (OccurrenceIncidentTemplate)parentServerObject;
			// Matches by classification item ID on the parent template's Classifications
			// collection. A new item with ItemID -1 matches nothing there.
			if (mFetchedFromDB || mItemID > 0)
				return itc.Classifications.FindByItemID( ItemID );

			// otherwise this is a new template check to see if this object matches any of the existing objects.
			else
				return itc.Classifications.FindByItemID( this.ItemID );
		}

		#endregion

		#region Child Methods

		protected override void Fetch( SafeDataReader reader, bool textBased )
		{
			// Only column-name reading is supported here. With index-based reading, the fields
			// keep their current values.
			if (textBased)
			{
				mItemID = reader.GetInt32( "ClassificationItemID" );
				// The classification item ID doubles as the object ID, so a template cannot hold
				// the same item twice under different IDs.
				SetID( mItemID );
				mCode = reader.GetString( "ClassificationCode" );
				mFullPath = reader.GetString( "ClassificationDescription" );
				mListName = reader.GetString( "ListTypeName" );
			}

			base.Fetch( reader, textBased );
		}

		/// <summary>
		/// Returns collection of parameters that are used to call add, update and delete stored procedures.
		/// </summary>
		/// <param name="updateType">Discribes if stored procedure for inserting, updating delleting is being prepared.
		/// It should not matter what value has been passed to this function, this parameter is just for information.
		/// This function is called only when stored procedure is executed.</param>
		protected override Collection<IDataParameter> GetParametersCollection( BusinessBaseUpdateType updateType )
		{
			Collection<IDataParameter> parameterList = new Collection<IDataParameter>();

			// The row is keyed by parent template and classification item. The update type does
			// not change the parameters sent.
			parameterList.Add( ConnectionFactory.GetParameter( @"ParentID", ParentID, -1, @"Sql" ) );
			parameterList.Add( ConnectionFactory.GetParameter( @"ClassificationItemID", mItemID, -1, @"Sql" ) );

			return parameterList;
		}
		#endregion

		#endregion

	}
}
