/*
 * Holds the raw bytes of an image stored in a caller-named table. The static getter passes a
 * criteria with the table name and row ID to the session. DataPortal_Fetch checks the table name
 * characters, then runs a SELECT for ImageData by ID and reads the column in chunks into one
 * array. The object is marked as a child when constructed and sets ImageData through the property,
 * which records the change.
 */
using System;
using CSLA = Csla;
using Csla.Data;
using Csla.Validation;
using System.Collections.ObjectModel;
using OblaVo.Bacchus.Core.Components;
using OblaVo.Bacchus.BusinessObjects.Security;
using OblaVo.Bacchus.BusinessObjects.CommonTypes;
using OblaVo.Bacchus.BusinessObjects.Common;
using OblaVo.Bacchus.Security.Common;
using OblaVo.Bacchus.BusinessObjects;
using System.Data;

namespace OblaVo.Bacchus.BusinessObjects.Core
{
	/// <summary>
	/// This class will contain a byte array intended to represent the data for
	/// an image.
	/// </summary>
	[Serializable]
	public class ImageDataContainer : BacchusBusinessBase<ImageDataContainer>
	{
		private byte[] mImageData;
        //CSLA won't like this if this is public
		private ImageDataContainer()
		{
			// Every instance, new or fetched, is a child object, so it is expected to be saved
			// through its parent.
			MarkAsChild();
		}

		#region Public methods

		public byte[] ImageData
		{
			get { return mImageData; }
			set
			{
				mImageData = value;
				// Notifies the base class, so assigning the fetched bytes in DataPortal_Fetch also
				// goes through this change tracking.
				PropertyHasChanged("ImageData");
			}
		}

	    public static ImageDataContainer NewImageDataContainer()
	    {
	        return new ImageDataContainer();
	    }

		[Serializable]
		class ImageDataFetchCriteria : DefaultCriteria
		{
			public string FetchTable { get; private set; }

			public ImageDataFetchCriteria(string fetchTable, Int32 id, Type type)
				: base(id, type)
			{
				FetchTable = fetchTable;
			}
		}
 
		public static ImageDataContainer GetImageDataContainer(Int32 id, String tableName)
		{
			// The table name travels in the criteria because it is inserted into the SQL text,
			// while the ID goes as a parameter.
			return (ImageDataContainer)Session.Instance().GetObject(new ImageDataFetchCriteria(tableName, id, typeof(ImageDataContainer)));
		}
     
		public override void Update(IBacchusGenericBusinessBase parent, UpdateEventArgs updateArgs)
		{
			base.Update(parent, updateArgs);
		}

		/// <summary>
		/// Accepts only letters, digits, '_', '.', '[' and ']', so names like dbo.[Images] pass and
		/// any space or quote fails.
		/// </summary>
		private static bool IsSafeTableName(string tableName)
		{
			foreach (char ch in tableName)
			{
				if (!Char.IsLetterOrDigit(ch) && ch != '_' && ch != '.' && ch != '[' && ch != ']')
					return false;
			}
			return true;
		}

		protected override void DataPortal_Fetch(object criteria)
		{
			Collection<IDataParameter> parms = new Collection<IDataParameter>();
			ImageDataFetchCriteria c = (ImageDataFetchCriteria)criteria;
			parms.Add(OblaVo.Bacchus.DataAccess.ConnectionFactory.GetParameter(
				"ID", c.ID, -1, "Sql"));

			// A null or empty table name skips the character check.
			if (!String.IsNullOrEmpty(c.FetchTable) && !IsSafeTableName(c.FetchTable))
				throw new ArgumentException("Invalid table name.", "criteria");

			String fetchSql = String.Format(@"SELECT ImageData FROM {0} WHERE ID = @ID", c.FetchTable);
			// The connection is opened explicitly here and closed in the finally block, even when
			// the read throws.
			IDbCommand cmd = DatabaseHelper.GetCommand(fetchSql, parms, ConnectionID);

			//And get it
			cmd.Connection.Open();
			try
			{
				using (var reader = new SafeDataReader(
					cmd.ExecuteReader(CommandBehavior.SequentialAccess)))
				{
					if (reader.Read())
					{
						// 1024 * 1024 / 10 is 104857 bytes per read.
						Int32 bufferSize = 1024 * 1024 / 10;
						// Passing a null buffer makes GetBytes return the total column length;
						// zero or a missing row leaves ImageData unset.
						long dataLength = reader.GetBytes(0, 0, null, 0, 0);

						if (dataLength > 0)
						{
							byte[] data = new byte[dataLength];
							Int32 bufferOffst = 0;
							long dataread = 0;

							// Example: a 250000-byte image is read as 104857, 104857 and 40286
							// bytes; offsets rise in step, as sequential access requires.
							while (dataread < dataLength)
							{
								Int32 blockSize = (Int32)Math.Min(bufferSize, dataLength - dataread);
								dataread += reader.GetBytes(0, bufferOffst, data, bufferOffst, blockSize);
								bufferOffst += bufferSize;
							}
							ImageData = data;
						}
					}
				}
			}
			finally { cmd.Connection.Close(); }
		}

		/// <summary>
		/// Reloading is a no-op, so a refetch keeps the bytes already held.
		/// </summary>
		protected override void ReFetch()
		{
		}

		#endregion

	}
}
