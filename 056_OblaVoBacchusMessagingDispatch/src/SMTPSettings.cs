/*
 * Models SMTP message settings: whether to attach connection information, body encoding, an HTML
 * flag, priority, and two name/value lists. One list carries CDO configuration settings under a
 * fixed namespace prefix, and the other carries custom headers that MailMessageCreator copies into
 * each message. Settings are stored as XML; Encoding itself is not serialized and is rebuilt from
 * EncodingString. An unknown Format element in a file is mapped onto IsHtmlFormat while loading,
 * and Clone copies settings by serializing and deserializing them.
 */
using System;
using System.IO;
using System.Net.Mail;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Text;

namespace OblaVo.Bacchus.Messaging.Dispatch
{
	[Serializable]
	public class SMTPNamespaceItem
	{
		#region Fields and Constructors
		
		private string mNamespaceName;
		private string mName;
		private string mValue;

		// default constructor
		public SMTPNamespaceItem():this("","","") {}
		
		public SMTPNamespaceItem(string namespaceName, string name, string value)
		{
			mNamespaceName	= namespaceName;
			mName 			= name;
			mValue 			= value;
		}
		#endregion

		#region Properties

		[XmlIgnore]
		public string Fullname { get{return this.mNamespaceName + this.Name;}}

		[XmlAttribute("name")]
		public string Name
		{
			get{return mName;} set{mName = value;}
		}

		[XmlAttribute("value")]
		public string Value
		{
			get{return mValue;} set{mValue = value;}
		}
		#endregion
	}

	[Serializable]
	public class SMTPNamespaceSettings
	{
		#region Fields and Constructors

		private string mNamespace;
		private ArrayList mNamespaceItems;

		public SMTPNamespaceSettings():this("") {}

		public SMTPNamespaceSettings(string namespaceName)
		{
			mNamespace = namespaceName;
			mNamespaceItems = new ArrayList();
		}
		#endregion
		#region Class settings manipulating methods

		public void Add(SMTPNamespaceItem item)
		{
			// Only name and value are taken; the new item gets this collection's namespace, not
			// the namespace of the item passed in.
			Add(item.Name, item.Value);
		}

		public void Add(string name, string value)
		{
			mNamespaceItems.Add(new SMTPNamespaceItem(this.Namespace, name, value));
		}

		public void ClearItems()
		{
			mNamespaceItems.Clear();
		}

		public void Remove(string name)
		{
			// Only the first item with a matching name is removed; an absent name does nothing.
			for (int i=0; i<mNamespaceItems.Count; i++) 
			{
				if ((mNamespaceItems[i] as SMTPNamespaceItem).Name == name)
				{
					mNamespaceItems.RemoveAt(i);
					return;
				}
			}
		}
		#endregion

		#region Properties

		[XmlIgnore]
		public string this[string index] 
		{
			get 
			{
				foreach(SMTPNamespaceItem smtpItem in mNamespaceItems ) 
				{
					if (index == smtpItem.Name) 
					{
						return smtpItem.Value;
					}
				}
				return string.Empty;
			}
			// Setting updates the first item with that name, or appends a new item when none
			// matches; getting an absent name returns an empty string.
			set 
			{
				foreach(SMTPNamespaceItem smtpItem in mNamespaceItems ) 
				{
					if (index == smtpItem.Name) 
					{
						smtpItem.Value = value;
						return;
					}
				}	
				this.Add(index, value);
			}
		}

		public string Namespace
		{
			get{return mNamespace;} set{mNamespace = value;}
		}

		[XmlElement("Item")]
		public SMTPNamespaceItem[] Items 
		{
			get 
			{
				SMTPNamespaceItem[] result = new SMTPNamespaceItem[mNamespaceItems.Count];
				mNamespaceItems.CopyTo(result);
				return result;
			}
			set 
			{
				// Null is ignored; any other array replaces all items, each re-created through Add
				// with this namespace.
				if (value == null) 
					return;
				SMTPNamespaceItem[] items = value;
				this.mNamespaceItems.Clear();
				foreach(SMTPNamespaceItem item in items)
					Add(item);
			}
		}
		#endregion
	}

	[Serializable]
	public class SMTPSettings : ICloneable
	{
		#region Fields and Constructors
		
		private bool mAttachConnectionInfo;
		private Encoding mEncoding;
		private bool mIsHtmlFormat;
		private MailPriority mPriority;
		private SMTPNamespaceSettings mCDOSettings;
		private SMTPNamespaceSettings mCustomHeader;
		
		public SMTPSettings()
		{
			mAttachConnectionInfo	= true;
			mIsHtmlFormat			= true;
			mPriority				= MailPriority.Normal;
			// This prefix is combined with each item name to form Fullname.
			mCDOSettings			= new SMTPNamespaceSettings("http://schemas.microsoft.com/cdo/configuration/");
			mCustomHeader			= new SMTPNamespaceSettings("CustomHeader");
		}
		#endregion
		#region Settings I/O
		public static SMTPSettings LoadSettings(string filename)
		{
			TextReader reader = new StreamReader(filename);
			try
			{
				XmlSerializer x = new XmlSerializer(typeof(SMTPSettings));
				// The handler lets files that contain a Format element still set IsHtmlFormat,
				// since no property has that name.
				x.UnknownElement+=new XmlElementEventHandler(xml_UnknownElement);
				object o = x.Deserialize(reader);
				return o as SMTPSettings;
			}
			finally
			{
				reader.Close();
			}
		}

		private static void xml_UnknownElement(object sender, XmlElementEventArgs e)
		{
			SMTPSettings settings =  (SMTPSettings) e.ObjectBeingDeserialized;
			// Any text other than exactly "Html" sets IsHtmlFormat to false, for example "Text" or
			// "html".
			if (e.Element.Name == "Format")
			{
				string value = e.Element.InnerText;
				settings.IsHtmlFormat = (value == "Html");
			}

		}

		public static void SaveSettings(SMTPSettings settings, string filename)
		{
			TextWriter writer = new StreamWriter(filename);
			try
			{
				XmlSerializer x = new XmlSerializer(typeof(SMTPSettings));
				x.Serialize(writer, settings);
			}
			finally
			{
				writer.Close();
			}
		}
		#endregion
		#region Properties

		public bool AttachConnectionInfo
		{
			get{return mAttachConnectionInfo;} set{mAttachConnectionInfo = value;}
		}

		public SMTPNamespaceSettings CDOSettings
		{
			get{return mCDOSettings;} set{mCDOSettings = value;}
		}

		public SMTPNamespaceSettings CustomHeader
		{
			get{return mCustomHeader;} set{mCustomHeader = value;}
		}

		/// <summary>
		/// Encoding objects are not serialized; EncodingString carries the encoding through XML.
		/// </summary>
		[XmlIgnore]
		public Encoding Encoding
		{
			get{return mEncoding;} set{mEncoding = value;}
		}

		public bool IsHtmlFormat
		{
			get{return mIsHtmlFormat;} set{mIsHtmlFormat = value;}
		}

		public MailPriority Priority
		{
			get{return mPriority;} set{mPriority = value;}
		}

		public string EncodingString									// xml helper property
		{
			get
			{
				return mEncodingString;
			}
			set
			{
				mEncodingString = value;
				// Only these four names change mEncoding; any other string is stored but leaves
				// the previous encoding, which is null on a new instance.
				switch (value)
				{
					case "ASCII":
						mEncoding = new ASCIIEncoding();
						break;
					case "Unicode":
						mEncoding = new UnicodeEncoding();
						break;
					case "UTF7":
						mEncoding = new UTF7Encoding();
						break;
					case "UTF8":
						mEncoding = new UTF8Encoding();
						break;
				}
			}
		}

		private string mEncodingString;
		#endregion
		#region ICloneable Members

		public object Clone()
		{

			// The XML round trip copies only serialized members, so the clone's Encoding is
			// rebuilt from EncodingString and is null if that string names no known encoding.
			XmlSerializer x = new XmlSerializer(typeof(SMTPSettings));
			MemoryStream stream = new MemoryStream();
			x.Serialize(stream, this);
			stream.Position = 0;  
			return  x.Deserialize(stream) as SMTPSettings;
		}
		#endregion
	}
}
