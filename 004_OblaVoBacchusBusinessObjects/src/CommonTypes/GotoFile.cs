/*
 * Holds a database name and a list of condition IDs, and converts them to and from a small XML
 * document. New instances come from Create and loaded ones from OpenFile. GetData writes the XML
 * once into a memory stream and caches it, and CleanUp afterwards releases the writer and the
 * stream. Serialization skips the writer field.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace OblaVo.Bacchus.BusinessObjects.CommonTypes
{
	[Serializable()]
	public class GotoFile
	{
		#region Fields
		private string mDBName;
		private string mFileName;
		private MemoryStream mData;
		[NonSerialized()]private XmlWriter mWriter;
		private ArrayList mConditions = new ArrayList();
		#endregion	
		/// <summary>
		/// Represents an empty go file
		/// </summary>
		/// <param name="dbName">The database to add goto functionality to</param>
		private GotoFile(string dbName)
		{
			mDBName = dbName;
		}
		private GotoFile(string fileName, bool headerOnly)
		{
			try
			{
				mFileName = fileName;
				Load(headerOnly);
			}
			catch(System.Xml.XmlException exception)
			{
				throw new GotoFileLoadException(Resources.GetResourceString("GotoFileLoadFail"), exception);
			}
		}

		/// <summary>
		/// Creates a goto file with no condition specified (this is acceptable)
		/// </summary>
		/// <param name="dbName">The database to add goto functionality for</param>
		/// <returns></returns>
		public static GotoFile Create(string dbName)
		{
			GotoFile gotoFile = new GotoFile(dbName);

			return gotoFile;
		}

		/// <summary>
		/// Creates a goto file with an initial condition ID
		/// </summary>
		/// <param name="dbName">The database to add the goto functionality for</param>
		/// <param name="id">The ID of the condition to add</param>
		/// <returns></returns>
		public static GotoFile Create(string dbName, int id)
		{
			GotoFile gotoFile = new GotoFile(dbName);

			gotoFile.AddConditionID(id);

			return gotoFile;
		}

		public static GotoFile OpenFile(string fileName, bool headerOnly)
		{
			return new GotoFile(fileName, headerOnly);
		}
		
		#region Load & Helper methods
		private void Load(bool headerOnly)
		{
			XmlTextReader xtr = new XmlTextReader(mFileName);
			// Clearing the resolver stops the reader from fetching external entities or DTDs while
			// loading.
			xtr.XmlResolver = null;
			try
			{
				xtr.MoveToContent();
				// A root element other than goto loads nothing, leaving Database null and the
				// condition list empty.
				if(xtr.Name == "goto")
				{
					string elementName = xtr.Name;
					mDBName = xtr.GetAttribute("database");

					if(!headerOnly)
					{
						// Get the conditions
						while(xtr.Read())
						{
							// Condition elements are read wherever they sit, not only inside
							// conditions. A missing or non-numeric id makes int.Parse throw, and
							// that exception is not wrapped in GotoFileLoadException.
							if(xtr.NodeType == XmlNodeType.Element && xtr.Name != "conditions")
							{
								if(xtr.Name == "condition")
								{
									int id = int.Parse(xtr.GetAttribute("id"));
									AddConditionID(id);
								}
							}
						}
					}
				}
			}
			finally
			{
				xtr.Close();
			}
		}
		#endregion

		public System.IO.MemoryStream GetData()
		{
			// The XML is built only on the first call, and IDs added later are not written, so add
			// every condition first.
			if(mData == null)
			{
				mData = new System.IO.MemoryStream();

				mWriter = new XmlTextWriter(mData, System.Text.Encoding.UTF8);
				mWriter.WriteStartElement("goto");
				mWriter.WriteAttributeString("database", mDBName);

				if(mConditions.Count>0)
				{
					mWriter.WriteStartElement("conditions");
					{
						foreach(int id in mConditions)
						{
							mWriter.WriteStartElement("condition");
							{
								mWriter.WriteAttributeString("id", id.ToString());
							}
							mWriter.WriteEndElement();
						}
					}
					mWriter.WriteEndElement();
				}
				// For database X and ID 5 the output is <goto database="X"><conditions><condition
				// id="5" /></conditions></goto>, with no XML declaration. The stream is left
				// positioned at its end, so readers must rewind it.
				mWriter.WriteEndElement();
				mWriter.Flush();
			}		
			return mData;
		}

		public void CleanUp()
		{
			// Closing the writer also closes the stream beneath it. The fields are not cleared, so
			// GetData must not be called after this.
			if(mWriter != null)
			{
				mWriter.Close();
			}
			if(mData != null)
			{
				mData.Dispose();
			}
		}

		public void AddConditionID(int conditionID)
		{
			mConditions.Add(conditionID);
		}

		#region Properties
		public string Database
		{
			get
			{
				return mDBName;
			}
		}

		public int[] ConditionIDS
		{
			get
			{
				// Copies the IDs into a new array in insertion order, keeping duplicates.
				int[] ids = new int[mConditions.Count];
				int i = 0;
				foreach(int id in mConditions)
				{
					ids[i] = id;
					i++;
				}
				return ids;
			}
		}
		#endregion
	}

	[Serializable]
	public class GotoFileLoadException : Exception
	{
		public GotoFileLoadException(string message) : base(message){}
		public GotoFileLoadException(string message, Exception innerException) : base(message, innerException) { }
		public GotoFileLoadException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}
}
